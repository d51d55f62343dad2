/*
 * Registers a studio add-in whose QueryCommands returns a single node command,
 * GenerateModuleTreeGSqlCommand, in a one-element array.
 */
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Commands;

namespace VALRELIO.StudioAddin.Publish.Addins
{
    [StudioAddin]
    public class TreeClientStudioAddin : StudioAddinBase
    {
        public override IStudioNodeCommand[] QueryCommands()
        {
            return new IStudioNodeCommand[]
                       {
                           new GenerateModuleTreeGSqlCommand(),
                       };
        }
    }
}
