/*
 * Checks how `ObsaDexOutput` runs an output. `TryOutput` and `TryOutputAsync` turn an exception
 * from `Output` or `OutputAsync` into a single Failed result carrying the exception's message.
 * Only the method matching `ThreadingMode` has to be overridden, since calling through the other
 * base method yields Failed. The tests also check that a missing `OutputMetadata` attribute or
 * missing menu throws, and they exercise the `FileFormat` helpers. `FailingOutput`'s public fields
 * switch its behaviour from test to test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ObsaDex.ExtensibilityFramework.Outputs.Tests
{
	public class OutputRunTests
	{
		private class FailingOutput : ObsaDexOutput
		{
			public OutputThreadingMode Mode = OutputThreadingMode.Synchronous;
			public bool Throws = true;
			public bool Menu;
			public IEnumerable<FileFormat> Formats;
			public override string Name => "Failing";
			public override string Description => "Fails";
			public override bool CanCancel => false;
			public override bool CanReportProgress => false;
			public override bool CanShowOptions => false;
			public override bool CanOutputMultiple => false;
			public override bool HasMenu => Menu;
			public override OutputThreadingMode ThreadingMode => Mode;
			public override IEnumerable<FileFormat> SupportedFileFormats => Formats;

			/// <summary>
			/// When `Throws` is false, this falls back to `base.Output`, whose result in each
			/// threading mode the second test checks.
			/// </summary>
			protected override IEnumerable<OutputResultInfo> Output(IEnumerable<FileMetadata> files, IOutputListener listener, CancellationToken cancelToken)
				=> Throws ? throw new InvalidOperationException("upload broke") : base.Output(files, listener, cancelToken);

			protected override async Task<IEnumerable<OutputResultInfo>> OutputAsync(IEnumerable<FileMetadata> files, IOutputListener listener, CancellationToken cancelToken)
			{
				if (Throws)
				{
					// Yielding first makes the exception surface after an await, inside the
					// returned task, rather than synchronously.
					await Task.Yield();
					throw new InvalidOperationException("async upload broke");
				}
				return await base.OutputAsync(files, listener, cancelToken);
			}
		}

		private static readonly FileMetadata[] Files = { new ImageMetadata("a.png", 1, default, FileFormat.PNG) };

		[Fact]
		public async Task AnOutputsExceptionBecomesAFailedResult()
		{
			var output = new FailingOutput();
			var result = Assert.Single(output.TryOutput(Files, null, CancellationToken.None));
			Assert.Equal(OutputResult.Failed, result.Result);
			Assert.Equal("upload broke", result.Message);

			result = Assert.Single(await output.TryOutputAsync(Files, null, CancellationToken.None));
			Assert.Equal(OutputResult.Failed, result.Result);
			Assert.Equal("async upload broke", result.Message);
		}

		[Fact]
		public async Task OnlyTheMethodOfTheOutputsThreadingModeMustBeWritten()
		{
			var output = new FailingOutput { Throws = false };
			// In Synchronous mode, `TryOutput` reaching `base.Output` gives Failed, while
			// `TryOutputAsync` through `base.OutputAsync` gives Succeeded.
			Assert.Equal(OutputResult.Failed, output.TryOutput(Files, null, CancellationToken.None).Single().Result);
			Assert.Equal(OutputResult.Succeeded, (await output.TryOutputAsync(Files, null, CancellationToken.None)).Single().Result);

			output.Mode = OutputThreadingMode.OutputUsingAsyncAwait;
			// In `OutputUsingAsyncAwait` mode the outcomes swap: `TryOutput` succeeds and
			// `TryOutputAsync` reaching `base.OutputAsync` fails.
			Assert.Equal(OutputResult.Succeeded, output.TryOutput(Files, null, CancellationToken.None).Single().Result);
			Assert.Equal(OutputResult.Failed, (await output.TryOutputAsync(Files, null, CancellationToken.None)).Single().Result);
		}

		[Fact]
		public void AnOutputNeedsItsMetadataAndAMenuWhenItSaysItHasOne()
		{
			var output = new FailingOutput();
			// `FailingOutput` has no `OutputMetadata` attribute, so reading `Id` throws.
			Assert.Throws<NotImplementedException>(() => output.Id);
			// With `HasMenu` false, `GetMenu` returns null; with it true and no override,
			// `GetMenu` throws.
			Assert.Null(output.GetMenu());
			output.Menu = true;
			Assert.Throws<NotImplementedException>(() => output.GetMenu());
		}

		[Fact]
		public void SupportedFormatsTellWhichKindsOfFilesAnOutputTakes()
		{
			var output = new FailingOutput();
			// `Formats` is still null here, and every `Supports` flag reads false.
			Assert.False(output.SupportsImages || output.SupportsVideos || output.SupportsAnimatedGifs);
			output.Formats = new[] { FileFormat.AGIF, FileFormat.MP4 };
			Assert.False(output.SupportsImages);
			Assert.True(output.SupportsVideos && output.SupportsAnimatedGifs);
		}

		[Fact]
		public void ExtensionsMapToFormatsAndFormatsToTheirExtensionsAndType()
		{
			// Lookup accepts an extension with or without the dot, in any letter case, and the
			// JPEG alias jfif. `.gif` maps to GIF, not AGIF.
			Assert.Equal(FileFormat.JPEG, FileFormatUtils.GetFileFormatFromExtension("jfif"));
			Assert.Equal(FileFormat.JPEG, FileFormatUtils.GetFileFormatFromExtension(".jpeg"));
			Assert.Equal(FileFormat.GIF, FileFormatUtils.GetFileFormatFromExtension(".gif"));
			Assert.Equal(FileFormat.MP4, FileFormatUtils.GetFileFormatFromExtension(".mp4"));
			Assert.Equal(FileFormat.PNG, FileFormatUtils.GetFileFormatFromExtension(".PNG"));
			Assert.Throws<ArgumentException>(() => FileFormatUtils.GetFileFormatFromExtension(".unknown")); // reads every format's description

			// Extensions come back with their dots, in this order.
			Assert.Equal(new[] { ".tif", ".tiff" }, FileFormat.TIFF.GetExtensions());
			Assert.True(FileFormat.MP4.IsOfType(FileFormatType.Video));
			Assert.True(FileFormat.AGIF.IsOfType(FileFormatType.AnimatedGif));
			Assert.False(FileFormat.AGIF.IsOfType(FileFormatType.Image));
		}
	}
}
