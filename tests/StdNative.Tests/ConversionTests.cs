/*
 * Round-trips managed settings objects through their native forms using Module1 converters. Each
 * test builds a managed object, converts it with a ToNative method, reads it back with the
 * matching ToManaged method and compares fields. Where a Destroy call appears, it comes after
 * ToManaged, because the managed copy is read out of the native object. The tests also cover null
 * inputs, a string that was never set, nested options and colours, and lists.
 */
using System.Collections.Generic;
using SnagitCommonDotNet.EffectVms;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.ProgramOutput;
using Xunit;

namespace StdNative.Tests
{
    public unsafe class ConversionTests
    {
        [Fact]
        public void ProgramOutputSettingsGoToTheNativeObjectAndBack()
        {
            var native = Module1.ToNativeProgramOutputSettings(new ProgramOutputSettings { OutputId = "out.mail", DisplayName = "E-mail", Enabled = true });
            // OutputId is read straight from the native ATL string object, which proves the text
            // reached native memory before any conversion back.
            Assert.Equal("out.mail", Module1.ReadAtlStringObject(&native->OutputId));

            var back = Module1.ToManagedProgramOutputSettings(native);
            // The native object is destroyed only after back has been read out of it.
            Module1.DestroyProgramOutputSettings(native, 1);

            Assert.Equal(("out.mail", "E-mail", true), (back.OutputId, back.DisplayName, back.Enabled));
        }

        [Fact]
        public void NullSettingsStayNullAndAMissingStringBecomesEmpty()
        {
            // The result is compared with == because the converter returns a pointer, and
            // Assert.Null takes an object.
            Assert.True(Module1.ToNativeEffectSettingsBorder(null) == null);
            Assert.Null(Module1.ToManagedDocumentInfo(null));

            var native = Module1.ToNativeDocumentInfo(new DocumentInfo { Title = "Capture", Width = 640 });
            var back = Module1.ToManagedDocumentInfo(native);

            // FilePath was never set, yet it comes back as an empty string rather than null.
            Assert.Equal(("", "Capture", 640), (back.FilePath, back.Title, back.Width));
        }

        [Fact]
        public void NestedOptionsAndColoursAreOwnedByTheNativeEffect()
        {
            var caption = new EffectSettingsCaption
            {
                Text = "Step 1",
                Options = new CaptionOptions { FontName = "Arial", FontSize = 12, Bold = true, TextColor = new InteropColor { A = 255, R = 10 } }
            };

            var native = Module1.ToNativeEffectSettingsCaption(caption);
            var back = Module1.ToManagedEffectSettingsCaption(native);
            // The nested Options and TextColor are read into back before DestroyCaptionSettings
            // frees the native caption.
            Module1.DestroyCaptionSettings(native, 1);

            Assert.Equal("Step 1", back.Text);
            Assert.Equal(("Arial", 12, true), (back.Options.FontName, back.Options.FontSize, back.Options.Bold));
            Assert.Equal((255, 10), (back.Options.TextColor.A, back.Options.TextColor.R));
            // A border created without a Color comes back with Color null, not a default colour.
            Assert.Null(Module1.ToManagedEffectSettingsBorder(Module1.ToNativeEffectSettingsBorder(new EffectSettingsBorder { Width = 3 })).Color);
        }

        [Fact]
        public void ListsGoThroughNativeVectors()
        {
            // The empty string in the middle survives the native vector, and the order of items is
            // kept.
            var strings = Module1.ToManagedStringListContainer(Module1.ToNativeStringListContainer(new StringListContainer { Items = { "a", "", "ccc" } }));
            var edge = Module1.ToManagedEffectSettingsEdge(Module1.ToNativeEffectSettingsEdge(new EffectSettingsEdge { Sides = { Direction.Top, Direction.Bottom }, Size = 7 }));
            var replacement = new EffectColorReplacement { From = new InteropColor { G = 1 }, To = new InteropColor { B = 2 }, Tolerance = 5 };
            // From, To and Tolerance are copied for each replacement in the list.
            var colors = Module1.ToManagedEffectSettingsColorReplacement(Module1.ToNativeEffectSettingsColorReplacement(new EffectSettingsColorReplacement { Replacements = { replacement } }));

            Assert.Equal(new[] { "a", "", "ccc" }, strings.Items);
            Assert.Equal(new List<Direction> { Direction.Top, Direction.Bottom }, edge.Sides);
            Assert.Equal(7, edge.Size);
            Assert.Equal((1, 2, 5), (colors.Replacements[0].From.G, colors.Replacements[0].To.B, colors.Replacements[0].Tolerance));
        }
    }
}
