/*
 * Moves effect, caption, color, document and program-output settings between managed objects and
 * native structures field by field. Strings go through ATL string helpers and a null managed
 * string is written as empty; booleans become a byte of 1 or 0 and any nonzero byte reads back as
 * true; directions are cast by number between the managed and native Direction enums. Nested
 * colors and caption options are held by pointer, so the native copies release the old nested
 * object before attaching a fresh one from the matching ToNative helper. Lists go into native
 * vectors sized to the managed count and are read back through VectorSize.
 */
using GeneratedClasses;
using MsclrSupport.interop;
using SnagitCommonDotNet.EffectVms;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.ProgramOutput;
using NativeDirection = GeneratedEnums.Direction.Direction;

// The conversions between the managed common library's settings and the editor's native classes:
// CopyToNative fills a constructed native object from the managed one, CopyToManaged the reverse.
internal unsafe partial class Module1
{
    /// <summary>
    /// A null source is written as an empty string; text.Length counts UTF-16 code units, so a
    /// character outside the Basic Multilingual Plane counts as 2.
    /// </summary>
    internal static ATL.AtlStringSource* CopyToNative(string source, ATL.AtlStringSource* target)
    {
        string text = source ?? string.Empty;
        char* chars;
        jsi(target);
        // ConstructAtlString runs inside the using block, while the marshaller that set chars is
        // still alive; chars is not used after the block.
        using (new UnicodeStringMarshaller(&chars, text))
        {
            return ConstructAtlString(target, chars, text.Length);
        }
    }

    internal static CProgramOutputSettings* CopyToNative(ProgramOutputSettings source, CProgramOutputSettings* target)
    {
        // Both strings are rebuilt in the target's existing ATL string members rather than in new
        // objects.
        CopyToNative(source.OutputId, &target->OutputId);
        CopyToNative(source.DisplayName, &target->DisplayName);
        // Booleans are stored as one byte, 1 for true and 0 for false.
        target->Enabled = (byte)(source.Enabled ? 1 : 0);
        return target;
    }

    internal static ProgramOutputSettings CopyToManaged(CProgramOutputSettings* source, ProgramOutputSettings target)
    {
        target.OutputId = ReadAtlStringObject(&source->OutputId);
        target.DisplayName = ReadAtlStringObject(&source->DisplayName);
        // Any nonzero byte reads as true, so a stored 2 still gives Enabled true.
        target.Enabled = source->Enabled != 0;
        return target;
    }

    internal static CInteropColor* CopyToNative(InteropColor source, CInteropColor* target)
    {
        // The four channels copy one to one with no scaling.
        target->A = source.A;
        target->R = source.R;
        target->G = source.G;
        target->B = source.B;
        return target;
    }

    internal static InteropColor CopyToManaged(CInteropColor* source, InteropColor target)
    {
        target.A = source->A;
        target.R = source->R;
        target.G = source->G;
        target.B = source->B;
        return target;
    }

    internal static CEffectSettingsPageCurl* CopyToNative(EffectSettingsPageCurl source, CEffectSettingsPageCurl* target)
    {
        // Cast by numeric value, so the managed and native Direction enums must give each member
        // the same number; an out-of-range number passes through unchanged.
        target->Corner = (NativeDirection)source.Corner;
        target->CurlSize = source.CurlSize;
        return target;
    }

    internal static CEffectSettingsPerspectiveShear* CopyToNative(EffectSettingsPerspectiveShear source, CEffectSettingsPerspectiveShear* target)
    {
        target->Perspective = source.Perspective;
        target->Shear = source.Shear;
        target->Corner = (NativeDirection)source.Corner;
        return target;
    }

    internal static EffectSettingsPerspectiveShear CopyToManaged(CEffectSettingsPerspectiveShear* source, EffectSettingsPerspectiveShear target)
    {
        target.Perspective = source->Perspective;
        target.Shear = source->Shear;
        // The same numeric cast in reverse; the value is not checked against the managed enum's
        // members.
        target.Corner = (Direction)source->Corner;
        return target;
    }

    internal static CEffectSettingsSpotlightMagnify* CopyToNative(EffectSettingsSpotlightMagnify source, CEffectSettingsSpotlightMagnify* target)
    {
        target->Magnification = source.Magnification;
        target->Opacity = source.Opacity;
        return target;
    }

    internal static EffectSettingsSpotlightMagnify CopyToManaged(CEffectSettingsSpotlightMagnify* source, EffectSettingsSpotlightMagnify target)
    {
        target.Magnification = source->Magnification;
        target.Opacity = source->Opacity;
        return target;
    }

    internal static CEffectSettingsBorder* CopyToNative(EffectSettingsBorder source, CEffectSettingsBorder* target)
    {
        target->Width = source.Width;
        // The current Color goes to DeleteColor before the field is overwritten; a null source
        // Color leaves the field null, since ToNativeInteropColor returns null for null.
        DeleteColor(&target->Color);
        target->Color = ToNativeInteropColor(source.Color);
        return target;
    }

    internal static EffectSettingsBorder CopyToManaged(CEffectSettingsBorder* source, EffectSettingsBorder target)
    {
        target.Width = source->Width;
        // A null native Color comes back as a null managed Color.
        target.Color = ToManagedInteropColor(source->Color);
        return target;
    }

    internal static CEffectSettingsCaption* CopyToNative(EffectSettingsCaption source, CEffectSettingsCaption* target)
    {
        CopyToNative(source.Text, &target->Text);
        // The old Options is destroyed only when set, then replaced by a fresh copy from
        // ToNativeCaptionOptions, or by null when the managed Options is null.
        if (target->Options != null)
        {
            DestroyCaptionOptions(target->Options, 1);
        }
        target->Options = ToNativeCaptionOptions(source.Options);
        return target;
    }

    internal static EffectSettingsCaption CopyToManaged(CEffectSettingsCaption* source, EffectSettingsCaption target)
    {
        // A null native Options pointer yields null managed Options.
        target.Text = ReadAtlStringObject(&source->Text);
        target.Options = ToManagedCaptionOptions(source->Options);
        return target;
    }

    internal static CCaptionOptions* CopyToNative(CaptionOptions source, CCaptionOptions* target)
    {
        CopyToNative(source.FontName, &target->FontName);
        target->FontSize = source.FontSize;
        target->Bold = (byte)(source.Bold ? 1 : 0);
        // TextColor follows the same delete-then-replace order as the border color.
        DeleteColor(&target->TextColor);
        target->TextColor = ToNativeInteropColor(source.TextColor);
        return target;
    }

    internal static CaptionOptions CopyToManaged(CCaptionOptions* source, CaptionOptions target)
    {
        target.FontName = ReadAtlStringObject(&source->FontName);
        target.FontSize = source->FontSize;
        target.Bold = source->Bold != 0;
        target.TextColor = ToManagedInteropColor(source->TextColor);
        return target;
    }

    internal static CEffectSettingsColorAdjustment* CopyToNative(EffectSettingsColorAdjustment source, CEffectSettingsColorAdjustment* target)
    {
        target->Brightness = source.Brightness;
        target->Contrast = source.Contrast;
        target->Hue = source.Hue;
        target->Saturation = source.Saturation;
        return target;
    }

    internal static EffectSettingsColorAdjustment CopyToManaged(CEffectSettingsColorAdjustment* source, EffectSettingsColorAdjustment target)
    {
        target.Brightness = source->Brightness;
        target.Contrast = source->Contrast;
        target.Hue = source->Hue;
        target.Saturation = source->Saturation;
        return target;
    }

    internal static CEffectSettingsColorReplacement* CopyToNative(EffectSettingsColorReplacement source, CEffectSettingsColorReplacement* target)
    {
        // After gsi, AllocateVector sizes Replacements to the managed count; the 16 given here is
        // the value VectorSize is given for this vector when reading back, and the two must match.
        gsi((StdNative.fb*)&target->Replacements);
        AllocateVector(&target->Replacements, (ulong)source.Replacements.Count, 16);
        // Each slot receives a pointer to a newly built native replacement, and a null managed
        // entry becomes a null pointer; three replacements give slots 0 to 2 filled in list order.
        for (int i = 0; i < source.Replacements.Count; i++)
        {
            *(CEffectColorReplacement**)GetBlockAddress(&target->Replacements, (ulong)i) = ToNativeEffectColorReplacement(source.Replacements[i]);
        }
        return target;
    }

    internal static EffectSettingsColorReplacement CopyToManaged(CEffectSettingsColorReplacement* source, EffectSettingsColorReplacement target)
    {
        // The list is cleared first, so reading replaces its contents rather than appending to
        // them; VectorSize is evaluated again on every pass of the loop.
        target.Replacements.Clear();
        for (ulong i = 0; i < VectorSize(&source->Replacements, 16); i++)
        {
            target.Replacements.Add(ToManagedEffectColorReplacement(GetEffectColorReplacement(GetBlockAddress(&source->Replacements, i))));
        }
        return target;
    }

    internal static CEffectColorReplacement* CopyToNative(EffectColorReplacement source, CEffectColorReplacement* target)
    {
        // Both old colors are deleted before the new ones are attached; Tolerance is a plain value
        // copy.
        DeleteColor(&target->From);
        DeleteColor(&target->To);
        target->From = ToNativeInteropColor(source.From);
        target->To = ToNativeInteropColor(source.To);
        target->Tolerance = source.Tolerance;
        return target;
    }

    internal static EffectColorReplacement CopyToManaged(CEffectColorReplacement* source, EffectColorReplacement target)
    {
        target.From = ToManagedInteropColor(source->From);
        target.To = ToManagedInteropColor(source->To);
        target.Tolerance = source->Tolerance;
        return target;
    }

    internal static CEffectSettingsEdge* CopyToNative(EffectSettingsEdge source, CEffectSettingsEdge* target)
    {
        grq((StdNative.fa*)&target->Sides);
        // Sides is sized to the managed count with 4, the value VectorSize is given for this
        // vector in CopyToManaged; each entry is a Direction cast by number.
        AllocateVector(&target->Sides, (ulong)source.Sides.Count, 4);
        for (int i = 0; i < source.Sides.Count; i++)
        {
            *GetEntryAddress(&target->Sides, (ulong)i) = (NativeDirection)source.Sides[i];
        }
        target->Size = source.Size;
        return target;
    }

    internal static EffectSettingsEdge CopyToManaged(CEffectSettingsEdge* source, EffectSettingsEdge target)
    {
        // Clearing first means a reused EffectSettingsEdge ends up with exactly the native sides,
        // in native order.
        target.Sides.Clear();
        for (ulong i = 0; i < VectorSize(&source->Sides, 4); i++)
        {
            target.Sides.Add((Direction)(*GetEntryAddress(&source->Sides, i)));
        }
        target.Size = source->Size;
        return target;
    }

    internal static CEffectSettingsFilter* CopyToNative(EffectSettingsFilter source, CEffectSettingsFilter* target)
    {
        target->FilterType = source.FilterType;
        target->Strength = source.Strength;
        return target;
    }

    internal static CEffectSettingsRotation* CopyToNative(EffectSettingsRotation source, CEffectSettingsRotation* target)
    {
        target->Angle = source.Angle;
        return target;
    }

    internal static CEffectSettingsScale* CopyToNative(EffectSettingsScale source, CEffectSettingsScale* target)
    {
        target->Width = source.Width;
        target->Height = source.Height;
        // KeepAspectRatio becomes 1 or 0; CopyToManaged reads any nonzero value as true.
        target->KeepAspectRatio = (byte)(source.KeepAspectRatio ? 1 : 0);
        return target;
    }

    internal static EffectSettingsScale CopyToManaged(CEffectSettingsScale* source, EffectSettingsScale target)
    {
        target.Width = source->Width;
        target.Height = source->Height;
        target.KeepAspectRatio = source->KeepAspectRatio != 0;
        return target;
    }

    internal static CEffectSettingsShadow* CopyToNative(EffectSettingsShadow source, CEffectSettingsShadow* target)
    {
        // Position uses the same numeric Direction cast as the page curl corner.
        target->Position = (NativeDirection)source.Position;
        target->Size = source.Size;
        target->Opacity = source.Opacity;
        return target;
    }

    internal static EffectSettingsShadow CopyToManaged(CEffectSettingsShadow* source, EffectSettingsShadow target)
    {
        target.Position = (Direction)source->Position;
        target.Size = source->Size;
        target.Opacity = source->Opacity;
        return target;
    }

    internal static CEffectSettingsTrim* CopyToNative(EffectSettingsTrim source, CEffectSettingsTrim* target)
    {
        target->Left = source.Left;
        target->Top = source.Top;
        target->Right = source.Right;
        target->Bottom = source.Bottom;
        return target;
    }

    internal static EffectSettingsTrim CopyToManaged(CEffectSettingsTrim* source, EffectSettingsTrim target)
    {
        target.Left = source->Left;
        target.Top = source->Top;
        target.Right = source->Right;
        target.Bottom = source->Bottom;
        return target;
    }

    internal static CEffectSettingsWatermark* CopyToNative(EffectSettingsWatermark source, CEffectSettingsWatermark* target)
    {
        // ImagePath goes through the string overload, so a null path is stored as an empty string.
        CopyToNative(source.ImagePath, &target->ImagePath);
        target->Opacity = source.Opacity;
        target->Position = (NativeDirection)source.Position;
        return target;
    }

    internal static EffectSettingsWatermark CopyToManaged(CEffectSettingsWatermark* source, EffectSettingsWatermark target)
    {
        target.ImagePath = ReadAtlStringObject(&source->ImagePath);
        target.Opacity = source->Opacity;
        target.Position = (Direction)source->Position;
        return target;
    }

    internal static CDocumentInfo* CopyToNative(DocumentInfo source, CDocumentInfo* target)
    {
        // A null FilePath or Title is stored as an empty string through the string overload.
        CopyToNative(source.FilePath, &target->FilePath);
        CopyToNative(source.Title, &target->Title);
        target->Width = source.Width;
        target->Height = source.Height;
        return target;
    }

    internal static DocumentInfo CopyToManaged(CDocumentInfo* source, DocumentInfo target)
    {
        target.FilePath = ReadAtlStringObject(&source->FilePath);
        target.Title = ReadAtlStringObject(&source->Title);
        target.Width = source->Width;
        target.Height = source->Height;
        return target;
    }

    internal static CStringListContainer* CopyToNative(StringListContainer source, CStringListContainer* target)
    {
        gqy((StdNative.ez*)&target->Items);
        // Items is sized to the managed count and each slot is filled in place by the string
        // overload, so null items become empty strings; the 8 must match the value passed to
        // VectorSize when reading back.
        AllocateVector(&target->Items, (ulong)source.Items.Count, 8);
        for (int i = 0; i < source.Items.Count; i++)
        {
            CopyToNative(source.Items[i], GetSlotAddress(&target->Items, (ulong)i));
        }
        return target;
    }

    internal static StringListContainer CopyToManaged(CStringListContainer* source, StringListContainer target)
    {
        // The list is cleared, then one string is appended per native slot, in slot order.
        target.Items.Clear();
        for (ulong i = 0; i < VectorSize(&source->Items, 8); i++)
        {
            target.Items.Add(ReadAtlStringObject(GetSlotAddress(&source->Items, i)));
        }
        return target;
    }
}
