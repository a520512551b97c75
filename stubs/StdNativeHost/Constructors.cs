// Stand-in for the native editor host of StdNative (not rebuilt): constructors and destructors of
// the generated native classes. A constructor clears the object and makes its strings empty; a
// destructor frees the strings, vectors and objects that the class owns.
using ATL;
using GeneratedClasses;

internal unsafe partial class Module1
{
    internal static AtlStringSource* EmptyAtlString(AtlStringSource* self) => ConstructAtlString(self, null, 0);

    internal static CProgramOutputSettings* glo(CProgramOutputSettings* self)
    {
        EmptyAtlString(&Construct(self)->OutputId);
        EmptyAtlString(&self->DisplayName);
        return self;
    }

    internal static CEffectSettingsPageCurl* gma(CEffectSettingsPageCurl* self) => Construct(self);
    internal static CEffectSettingsPerspectiveShear* gme(CEffectSettingsPerspectiveShear* self) => Construct(self);
    internal static CEffectSettingsSpotlightMagnify* gmi(CEffectSettingsSpotlightMagnify* self) => Construct(self);
    internal static CInteropColor* gmm(CInteropColor* self) => Construct(self);
    internal static CEffectSettingsBorder* gmq(CEffectSettingsBorder* self) => Construct(self);

    internal static CEffectSettingsCaption* gmu(CEffectSettingsCaption* self)
    {
        EmptyAtlString(&Construct(self)->Text);
        return self;
    }

    internal static CCaptionOptions* gmy(CCaptionOptions* self)
    {
        EmptyAtlString(&Construct(self)->FontName);
        return self;
    }

    internal static CEffectSettingsColorAdjustment* gnc(CEffectSettingsColorAdjustment* self) => Construct(self);
    internal static CEffectSettingsColorReplacement* gng(CEffectSettingsColorReplacement* self) => Construct(self);
    internal static CEffectColorReplacement* gnk(CEffectColorReplacement* self) => Construct(self);
    internal static CEffectSettingsEdge* gno(CEffectSettingsEdge* self) => Construct(self);
    internal static CEffectSettingsFilter* gns(CEffectSettingsFilter* self) => Construct(self);
    internal static CEffectSettingsRotation* gnw(CEffectSettingsRotation* self) => Construct(self);
    internal static CEffectSettingsScale* goa(CEffectSettingsScale* self) => Construct(self);
    internal static CEffectSettingsShadow* goe(CEffectSettingsShadow* self) => Construct(self);
    internal static CEffectSettingsTrim* goi(CEffectSettingsTrim* self) => Construct(self);

    internal static CEffectSettingsWatermark* gom(CEffectSettingsWatermark* self)
    {
        EmptyAtlString(&Construct(self)->ImagePath);
        return self;
    }

    internal static CDocumentInfo* ConstructDocumentInfo(CDocumentInfo* self)
    {
        EmptyAtlString(&Construct(self)->FilePath);
        EmptyAtlString(&self->Title);
        return self;
    }

    internal static CStringListContainer* ConstructStringListContainer(CStringListContainer* self) => Construct(self);

    internal static void goy(CProgramOutputSettings* self)
    {
        jsi(&self->OutputId);
        jsi(&self->DisplayName);
    }

    internal static void gpc(CEffectSettingsPerspectiveShear* self)
    {
    }

    internal static void gpf(CEffectSettingsBorder* self)
    {
        DeleteColor(&self->Color);
    }

    internal static void gpg(CEffectSettingsCaption* self)
    {
        jsi(&self->Text);
        if (self->Options != null)
        {
            DestroyCaptionOptions(self->Options, 1);
            self->Options = null;
        }
    }

    internal static void gph(CCaptionOptions* self)
    {
        jsi(&self->FontName);
        DeleteColor(&self->TextColor);
    }

    internal static void gpk(CEffectColorReplacement* self)
    {
        DeleteColor(&self->From);
        DeleteColor(&self->To);
    }

    internal static void gpl(CEffectSettingsEdge* self)
    {
        grq((StdNative.fa*)&self->Sides);
    }

    internal static void gpr(CEffectSettingsWatermark* self)
    {
        jsi(&self->ImagePath);
    }

    internal static void DeleteColor(CInteropColor** color)
    {
        if (*color != null)
        {
            delete(*color, 24);
            *color = null;
        }
    }
}
