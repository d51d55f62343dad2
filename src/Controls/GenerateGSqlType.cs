/*
 * Kinds of generated GSql script: permissions, data dictionary, or portal.
 */
namespace VALRELIO.StudioAddin.Publish.Controls
{
    public enum GenerateGSqlType
    {
        Auth,
        DataDict,
        Portal
    }
}
