/*
 * Gives the RendaTo database a way to run Elevage's dbo.sp_Reload_TIERS. FillSqlCommands queues a
 * synonym in the remote schema that names that procedure, then a belterex procedure that executes
 * it through the synonym.
 */
using System;

using GallaTor.Data.SqlServer;

using Lordaren.Core.Data;

namespace Lordaren.Belterex.Data.Migrations
{
    /// <summary>
    /// Création d'un synonyme vers la base Elevage (pour faire exécuter une procedure)
    /// et d'une procédure de synchro des tiers depuis la base Elevage.
    /// </summary>
    internal class Migrate0012To0013 : BaseSqlServerDapperUpdater
    {
        public Migrate0012To0013(IServiceProvider serviceProvider)
            : base(LordarenDatabases.RendaTo, serviceProvider)
        {
            // Declares the Elevage database as a neighbour requirement, since the synonym below is
            // built from that database's name.
            AddNeighborDbRequirement(LordarenDatabases.Elevage, 18);
        }

        protected override void FillSqlCommands()
        {
            Create_Remotes();
            Create_Procedures();
        }

        private void Create_Remotes()
        {
            string elevageName = DBStore.DatabaseName(LordarenDatabases.Elevage);
            // The procedure text below calls remote.dbo_sp_Reload_TIERS, so this synonym is queued
            // first. It stores the Elevage database name as resolved at this point.
            EnqueueCreateSynonym("remote", elevageName, "dbo", "sp_Reload_TIERS");
        }

        private void Create_Procedures()
        {
            EnqueueWithInfo("CREATE PROCEDURE belterex.sp_SPGLAF_Synchro_Tiers" + Environment.NewLine +
                            "AS" + Environment.NewLine +
                            "BEGIN" + Environment.NewLine +
                            Environment.NewLine +
                            "     EXEC remote.dbo_sp_Reload_TIERS;" + Environment.NewLine +
                            Environment.NewLine +
                            "END");
        }
    }
}
