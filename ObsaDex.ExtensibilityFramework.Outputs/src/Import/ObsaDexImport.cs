/*
 * Base class for import plugins, exported through MEF as IFeature in the same way as the output
 * base. Initialize stores the IOutputContext from the provider and then calls OnInitialized.
 * Subclasses supply Name and ImportFilesAsync, which reports back through an IImportListener.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Threading.Tasks;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace ObsaDex.ExtensibilityFramework.Outputs.Import
{
    [InheritedExport(typeof(IFeature))]
    [FeatureMetadata(CurrentVersion.OutputArchitectureVersion)]
    public abstract class ObsaDexImport : IFeature, IFeatureModule
    {
        // IFeature Properties
        public bool IsEnabled => true;
        /// <summary>
        /// Read by reflection from the OutputMetadataAttribute on the concrete type, which throws
        /// NotImplementedException when that attribute is missing.
        /// </summary>
        public string Id => GetOutputMetadata().OutputId;
        protected IOutputContext Context { get; private set; }

        // Import Properties
        public abstract string Name { get; }        

        public abstract Task ImportFilesAsync(IImportListener listener);

        public void Initialize(IAppContextProvider appContextProvider)
        {
            // A null provider leaves Context null before OnInitialized runs.
            Context = appContextProvider?.GetContext<IOutputContext>();
            OnInitialized();
        }

        public IEnumerable<IFeatureModule> GetModules()
        {
            return new List<IFeatureModule>() { this };
        }

        private OutputMetadataAttribute GetOutputMetadata()
        {
            var metadata = Attribute.GetCustomAttribute(GetType(), typeof(OutputMetadataAttribute));

            if (metadata == null)
                throw new NotImplementedException("Output does not have an OutputMetadataAttribute");

            return (OutputMetadataAttribute)metadata;
        }

        protected virtual void OnInitialized()
        {
        }
    }
}
