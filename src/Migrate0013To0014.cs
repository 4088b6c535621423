/*
 * Sets up access control on the RendaTo database. A read role gets SELECT on the dbo, belterex and
 * remote schemas, and a manage role gets full data rights plus EXECUTE on the same three schemas.
 * Three database users are then mapped to server logins: one joins the manage role and two join
 * the read role.
 */
using System;

using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Création des rôles r_ReadData / r_ManageData et des utilisateurs (dont gestipg_v5) sur Belterex
    /// </summary>
    internal class Migrate0013To0014 : BaseSqlServerDapperUpdater
    {
        public Migrate0013To0014(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider)
        {
        }

        protected override void FillSqlCommands()
        {
            // Neither role may exist yet, since CREATE ROLE carries no existence check, and every
            // grant and membership below depends on both roles being created first.
            Enqueue("CREATE ROLE r_ReadData");
            Enqueue("CREATE ROLE r_ManageData");

            Enqueue("GRANT SELECT ON SCHEMA::[dbo] TO r_ReadData");
            Enqueue("GRANT SELECT ON SCHEMA::[belterex] TO r_ReadData");
            Enqueue("GRANT SELECT ON SCHEMA::[remote] TO r_ReadData");

            // EXECUTE lets manage-role members run the sync and statistics procedures in the
            // belterex schema.
            Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[dbo] TO r_ManageData");
            Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[belterex] TO r_ManageData");
            Enqueue("GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON SCHEMA::[remote] TO r_ManageData");

            // CREATE USER FOR LOGIN needs the named server login to exist already, and each user
            // has to be created before ALTER ROLE can add it as a member.
            Enqueue("CREATE USER gestipg_v5 FOR LOGIN [gestipg_v5] WITH DEFAULT_SCHEMA = dbo;");
            Enqueue("ALTER ROLE r_ManageData ADD MEMBER gestipg_v5;");

            Enqueue("CREATE USER elevageAlsace FOR LOGIN [elevageAlsace] WITH DEFAULT_SCHEMA = dbo;");
            Enqueue("ALTER ROLE r_ReadData ADD MEMBER elevageAlsace;");

            Enqueue("CREATE USER gdsAlsace FOR LOGIN [gdsAlsace] WITH DEFAULT_SCHEMA = dbo;");
            Enqueue("ALTER ROLE r_ReadData ADD MEMBER gdsAlsace;");
        }
    }
}
