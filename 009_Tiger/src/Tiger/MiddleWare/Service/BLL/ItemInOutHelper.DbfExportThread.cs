/*
 * Adapts the object argument to a string and forwards it to the string overload of the DBF export.
 */
using Tiger.Utility.DbAccess;
using System.Data.SqlClient;
using Tiger.MiddleWare.Business;
using ICSharpCode.SharpZipLib.Zip;
using System.Data.Common;

namespace Tiger.MiddleWare.Service.BLL
{
    public partial class ItemInOutHelper
    {
        private static void ExportDataIntoDBF(object filePath)
        {
            ExportDataIntoDBF((string)filePath);
        }
    }
}
