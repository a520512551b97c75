/*
 * Declares a member-less interface and a settings record of id, display name and enabled flag.
 */
namespace SnagitCommonDotNet.ProgramOutput
{
    public interface IProgramOutputManagerController
    {
    }

    public class ProgramOutputSettings
    {
        public string OutputId { get; set; }
        public string DisplayName { get; set; }
        public bool Enabled { get; set; }
    }
}
