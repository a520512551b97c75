/*
 * Base class for output plugins, exported through MEF as IFeature. Initialize stores the
 * IOutputContext and then runs OnInitialized. TryOutput and TryOutputAsync forward to the
 * overridable Output or OutputAsync and turn any exception into a one-entry result list.
 * ThreadingMode decides which of the two a subclass must override: the base Output throws unless
 * the mode is OutputUsingAsyncAwait, and the base OutputAsync throws when it is.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    /// <summary>
    /// The export is inherited, so every concrete subclass is exported as IFeature without an
    /// Export attribute of its own.
    /// </summary>
    [InheritedExport(typeof(IFeature))]
    [FeatureMetadata(CurrentVersion.OutputArchitectureVersion)]
    public abstract class ObsaDexOutput : IFeature, IFeatureModule
    {
        // IFeature Properties
        public bool IsEnabled => true;
        protected IOutputContext Context { get; private set; }
        /// <summary>
        /// Read by reflection on each access; a subclass without OutputMetadataAttribute throws
        /// NotImplementedException here.
        /// </summary>
        public string Id => GetOutputMetadata().OutputId;
        /// <summary>
        /// This is the version of the subclass's assembly, since GetType returns the runtime type.
        /// </summary>
        public Version Version => GetType().Assembly.GetName().Version;

        // Output Properties
        public abstract string Name { get; }
        public abstract string Description { get; }
        public abstract bool CanCancel { get; }
        public abstract bool CanReportProgress { get; }
        public abstract bool CanShowOptions { get; }
        public abstract bool CanOutputMultiple { get; }
        public abstract bool HasMenu { get; }
        public abstract OutputThreadingMode ThreadingMode { get; }
        public abstract IEnumerable<FileFormat> SupportedFileFormats { get; }

        public bool SupportsImages
        {
            get
            {
                // False when SupportedFileFormats is null; AGIF is tagged AnimatedGif, not Image,
                // so it does not count here.
                return SupportedFileFormats?.Any(x => x.IsOfType(FileFormatType.Image)) ?? false;
            }
        }

        public bool SupportsVideos
        {
            get
            {
                return SupportedFileFormats?.Any(x => x.IsOfType(FileFormatType.Video)) ?? false;
            }
        }

        public bool SupportsAnimatedGifs
        {
            get
            {
                return SupportedFileFormats?.Contains(FileFormat.AGIF) ?? false;
            }
        }

        private OutputMetadataAttribute GetOutputMetadata()
        {
            var metadata = Attribute.GetCustomAttribute(GetType(), typeof(OutputMetadataAttribute));

            if (metadata == null)
                throw new NotImplementedException("Output does not have an OutputMetadataAttribute");

            return (OutputMetadataAttribute)metadata;
        }

        public void Initialize(IAppContextProvider appContextProvider)
        {
            // Context stays null without a provider, and OnInitialized runs only after Context is
            // set.
            Context = appContextProvider?.GetContext<IOutputContext>();
            OnInitialized();
        }

        public IEnumerable<IFeatureModule> GetModules()
        {
            return new List<IFeatureModule>() { this };
        }

        /// <summary>
        /// The base version only serves outputs without a menu, and for them it returns null rather
        /// than an empty list.
        /// </summary>
        public virtual List<IOutputMenuItem> GetMenu()
        {
            // Throw exception if HasMenu is true and this method hasn't been overridden.
            if (HasMenu)
                throw new NotImplementedException();

            return null;
        }

        public virtual void ShowOptions()
        {
            // Throw exception if CanShowOptions is true and this method hasn't been overridden.
            if (CanShowOptions)
                throw new NotImplementedException();
        }

        /// <summary>
        /// Cancellation maps to CancelledResult only while the token is cancelled; any other
        /// exception, including a stray OperationCanceledException, becomes FailedResult with its
        /// message.
        /// </summary>
        public IEnumerable<OutputResultInfo> TryOutput(
            IEnumerable<FileMetadata> files,
            IOutputListener listener,
            CancellationToken cancelToken)
        {
            try
            {
                return Output(files, listener, cancelToken);
            }
            catch (OperationCanceledException) when (cancelToken.IsCancellationRequested)
            {
                return CancelledResult;
            }
            catch (Exception ex)
            {
                return FailedResult(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same mapping as TryOutput, and also catches the TaskCanceledException the base
        /// OutputAsync raises when the token is already cancelled.
        /// </summary>
        public async Task<IEnumerable<OutputResultInfo>> TryOutputAsync(
            IEnumerable<FileMetadata> files,
            IOutputListener listener,
            CancellationToken cancelToken)
        {
            try
            {
                return await OutputAsync(files, listener, cancelToken);
            }
            catch (OperationCanceledException) when (cancelToken.IsCancellationRequested)
            {
                return CancelledResult;
            }
            catch (Exception ex)
            {
                return FailedResult(ex.Message);
            }
        }

        protected virtual void OnInitialized()
        {
        }

        /// <summary>
        /// Only Result and Message are set; OutputLocation and the other fields stay null.
        /// </summary>
        protected static IEnumerable<OutputResultInfo> FailedResult(string errorMessage)
        {
            return new List<OutputResultInfo>()
            {
                new OutputResultInfo()
                {
                    Result = OutputResult.Failed,
                    Message = errorMessage
                }
            };
        }

        protected static IEnumerable<OutputResultInfo> CancelledResult
        {
            get
            {
                // Builds a new list on every read.
                return new List<OutputResultInfo>()
                {
                    new OutputResultInfo()
                    {
                        Result = OutputResult.Cancelled
                    }
                };
            }
        }

        /// <summary>
        /// In async mode the base returns one default OutputResultInfo, whose Result is Succeeded
        /// because that is OutputResult's zero value.
        /// </summary>
        protected virtual IEnumerable<OutputResultInfo> Output(
            IEnumerable<FileMetadata> files,
            IOutputListener listener,
            CancellationToken cancelToken)
        {
            if (ThreadingMode != OutputThreadingMode.OutputUsingAsyncAwait)
                throw new NotImplementedException();

            return new List<OutputResultInfo>()
            {
                new OutputResultInfo()
            };
        }

        protected virtual async Task<IEnumerable<OutputResultInfo>> OutputAsync(
            IEnumerable<FileMetadata> files,
            IOutputListener listener,
            CancellationToken cancelToken)
        {
            // Subclasses in OutputUsingAsyncAwait mode must override this.
            if (ThreadingMode == OutputThreadingMode.OutputUsingAsyncAwait)
                throw new NotImplementedException();

            // Passing cancelToken to Task.Run cancels the task instead of running it if the token
            // is already cancelled.
            return await Task.Run(() =>
            {
                return new List<OutputResultInfo>()
                {
                    new OutputResultInfo()
                };
            }, cancelToken);
        }
    }
}
