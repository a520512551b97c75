namespace SnagitCommonDotNet.About
{
    public interface IAboutDialog
    {
    }

    public interface IAboutDialogController
    {
    }
}
