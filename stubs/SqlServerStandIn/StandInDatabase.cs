// In-memory stand-in for SQL Server: one database, its tables and its statement log.
using System.Data;
using System.Data.Common;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

/// <summary>A table that CREATE TABLE made: its columns and its rows, by position.</summary>
public sealed class StandInTable(string name, List<string> columns, HashSet<int> computed)
{
    public string Name { get; } = name;
    public List<string> Columns { get; } = columns;
    /// <summary>The positions of the computed columns, which INSERT skips.</summary>
    public HashSet<int> Computed { get; } = computed;
    public List<object[]> Rows { get; private init; } = [];

    internal StandInTable Copy() => new(Name, Columns, Computed) { Rows = [.. Rows] };

    internal int ColumnIndex(string column)
    {
        var index = Columns.FindIndex(c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase));
        return index >= 0 ? index : throw new StandInException($"Invalid column name '{column}'.");
    }
}

/// <summary>A command text that the database accepted, and whether a transaction was open on the database then.</summary>
public sealed record StandInStatement(string Text, bool InTransaction);

/// <summary>
/// One database of the stand-in. Each command text is parsed as T-SQL; only top-level statements
/// act: CREATE TABLE keeps a table, INSERT ... VALUES appends rows to it, SELECT COUNT(*), SELECT *
/// and SELECT of columns FROM a kept table answer from its rows. Any other statement that parses is
/// accepted and only logged.
/// </summary>
public sealed class StandInDatabase(string name)
{
    public string Name { get; } = name;

    /// <summary>The kept tables, keyed by schema.name (dbo when no schema is given).</summary>
    public Dictionary<string, StandInTable> Tables { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Every accepted command text, in order.</summary>
    public List<StandInStatement> Log { get; } = [];

    /// <summary>The transactions begun on this database and not yet ended.</summary>
    internal int OpenTransactions { get; set; }

    internal (Dictionary<string, StandInTable> Tables, int LogCount) Snapshot()
        => (Tables.ToDictionary(t => t.Key, t => t.Value.Copy(), StringComparer.OrdinalIgnoreCase), Log.Count);

    internal void Restore((Dictionary<string, StandInTable> Tables, int LogCount) snapshot)
    {
        Tables.Clear();
        foreach (var table in snapshot.Tables)
            Tables.Add(table.Key, table.Value);
        Log.RemoveRange(snapshot.LogCount, Log.Count - snapshot.LogCount);
    }

    /// <summary>Runs a command text; returns the result of its last SELECT that answered, if any.</summary>
    internal DataTable Execute(string text, DbParameterCollection parameters, out int affected)
    {
        var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(text), out var errors);
        if (errors.Count > 0)
            throw new StandInException(string.Join(Environment.NewLine, errors.Select(e => $"Line {e.Line}: {e.Message}")));
        DataTable result = null;
        affected = -1;
        foreach (var statement in script.Batches.SelectMany(b => b.Statements))
        {
            switch (statement)
            {
                case CreateTableStatement create:
                    var columns = create.Definition.ColumnDefinitions;
                    var name = Key(create.SchemaObjectName);
                    Tables[name] = new StandInTable(name, columns.Select(c => c.ColumnIdentifier.Value).ToList(),
                        Enumerable.Range(0, columns.Count).Where(i => columns[i].ComputedColumnExpression != null).ToHashSet());
                    break;
                case InsertStatement insert:
                    affected = Math.Max(affected, 0) + Insert(insert.InsertSpecification, parameters);
                    break;
                case SelectStatement select:
                    result = Select(select.QueryExpression) ?? result;
                    break;
            }
        }
        Log.Add(new StandInStatement(text, OpenTransactions > 0));
        return result;
    }

    private int Insert(InsertSpecification insert, DbParameterCollection parameters)
    {
        var table = Find((insert.Target as NamedTableReference)?.SchemaObject
                         ?? throw new StandInException("The stand-in inserts only into a named table."));
        if (table == null)
            return 0;
        if (insert.InsertSource is not ValuesInsertSource values)
            throw new StandInException("The stand-in inserts only VALUES.");
        var positions = insert.Columns.Count > 0
            ? insert.Columns.Select(c => table.ColumnIndex(c.MultiPartIdentifier.Identifiers[^1].Value)).ToList()
            : Enumerable.Range(0, table.Columns.Count).Where(i => !table.Computed.Contains(i)).ToList();
        foreach (var row in values.RowValues)
        {
            if (row.ColumnValues.Count != positions.Count)
                throw new StandInException($"Column name or number of supplied values does not match table definition of '{table.Name}'.");
            var stored = new object[table.Columns.Count];
            for (var i = 0; i < positions.Count; i++)
                stored[positions[i]] = Value(row.ColumnValues[i], parameters);
            table.Rows.Add(stored);
        }
        return values.RowValues.Count;
    }

    private static object Value(ScalarExpression expression, DbParameterCollection parameters)
    {
        switch (expression)
        {
            case VariableReference variable:
                var parameter = parameters.Cast<DbParameter>().FirstOrDefault(p => string.Equals(
                    p.ParameterName.TrimStart('@'), variable.Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase))
                    ?? throw new StandInException($"Must declare the scalar variable \"{variable.Name}\".");
                return parameter.Value is DBNull ? null : parameter.Value;
            case NullLiteral:
                return null;
            case IntegerLiteral integer:
                return int.Parse(integer.Value);
            case NumericLiteral numeric:
                return decimal.Parse(numeric.Value, System.Globalization.CultureInfo.InvariantCulture);
            case Literal literal:
                return literal.Value;
            default:
                throw new StandInException("The stand-in takes only literals and parameters in VALUES.");
        }
    }

    private const string OnlySimpleSelect = "The stand-in answers only SELECT COUNT(*), * or columns FROM one table.";

    /// <summary>Answers a SELECT FROM a kept table; null for a SELECT that names no table or only a sys one.</summary>
    private DataTable Select(QueryExpression query)
    {
        if (query is not QuerySpecification { FromClause: not null } spec)
            return null;
        if (spec.FromClause.TableReferences is not [NamedTableReference from])
            throw new StandInException(OnlySimpleSelect);
        var table = Find(from.SchemaObject);
        if (table == null)
            return null;
        if (spec.WhereClause != null)
            throw new StandInException(OnlySimpleSelect);
        var result = new DataTable();
        if (spec.SelectElements is [SelectScalarExpression { Expression: FunctionCall { FunctionName.Value: var function } count }]
            && function.Equals("COUNT", StringComparison.OrdinalIgnoreCase) && count.Parameters is [ColumnReferenceExpression { ColumnType: ColumnType.Wildcard }])
        {
            result.Columns.Add("", typeof(int));
            result.Rows.Add(table.Rows.Count);
            return result;
        }
        var positions = spec.SelectElements.SelectMany(element => element switch
        {
            SelectStarExpression => Enumerable.Range(0, table.Columns.Count),
            SelectScalarExpression { Expression: ColumnReferenceExpression column }
                => [table.ColumnIndex(column.MultiPartIdentifier.Identifiers[^1].Value)],
            _ => throw new StandInException(OnlySimpleSelect)
        }).ToList();
        foreach (var position in positions)
            result.Columns.Add(table.Columns[position], typeof(object));
        foreach (var row in table.Rows)
            result.Rows.Add(positions.Select(p => row[p] ?? DBNull.Value).ToArray());
        return result;
    }

    /// <summary>The kept table of that name; null for a sys object; fails for any other.</summary>
    private StandInTable Find(SchemaObjectName name)
    {
        if (string.Equals(name.SchemaIdentifier?.Value, "sys", StringComparison.OrdinalIgnoreCase))
            return null;
        return Tables.GetValueOrDefault(Key(name)) ?? throw new StandInException($"Invalid object name '{Key(name)}'.");
    }

    private static string Key(SchemaObjectName name) => (name.SchemaIdentifier?.Value ?? "dbo") + "." + name.BaseIdentifier.Value;
}

/// <summary>The error that the stand-in raises, as SQL Server raises a SqlException.</summary>
public sealed class StandInException(string message) : DbException(message);
