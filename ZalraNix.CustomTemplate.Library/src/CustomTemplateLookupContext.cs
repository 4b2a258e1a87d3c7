/*
 * Supplies the lookup model shared by template apps. It defines the SystemMaster lookup with one
 * visible Name column, gives SystemMaster priority level 1 and hides it from advanced find, then
 * hands over to the subclass's own setup. Its data processor follows
 * CustomTemplateAppGlobals.ActiveDbDataProcessor, so changing the active processor there changes
 * the database this context reads.
 */
using ZalraNix.DbLookup;
using ZalraNix.DbLookup.DataProcessor;
using ZalraNix.DbLookup.EfCore;
using ZalraNix.DbLookup.Lookup;
using ZalraNix.DbLookup.ModelDefinition;

namespace ZalraNix.CustomTemplate.Library
{
    public abstract class CustomTemplateLookupContext : LookupContext
    {
        public override DbDataProcessor DataProcessor
        {
            get => CustomTemplateAppGlobals.ActiveDbDataProcessor;
        }

        public TableDefinition<SystemMaster> SystemMaster { get; set; }

        public LookupDefinition<SystemMasterLookup, SystemMaster> SystemMasterLookupDefinition { get; set; }

        /// <summary>
        /// Sealed, so subclasses add their definitions through SetupTemplateLookupDefinitions,
        /// which runs after the SystemMaster definition exists.
        /// </summary>
        protected sealed override void InitializeLookupDefinitions()
        {
            SystemMasterLookupDefinition = new LookupDefinition<SystemMasterLookup, SystemMaster>(SystemMaster);
            SystemMasterLookupDefinition.AddVisibleColumnDefinition(
                p => p.Name, "Name", p => p.MasterName, 99);

            SystemMaster.HasLookupDefinition(SystemMasterLookupDefinition);

            SetupTemplateLookupDefinitions();
        }

        /// <summary>
        /// Sealed, so SystemMaster settings are always applied before SetupTemplateModel runs.
        /// </summary>
        protected sealed override void SetupModel()
        {
            SystemMaster.PriorityLevel = 1;
            SystemMaster.ShowInAdvFind(false);

            SetupTemplateModel();

        }

        protected abstract void SetupTemplateLookupDefinitions();

        protected abstract void SetupTemplateModel();
    }
}
