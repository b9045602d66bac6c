/*
 * Builds a SQL query for image file paths, optionally filtered by tag name, and returns the rows
 * as JSON.
 */
using System.Data;
using Newtonsoft.Json;
using Tiger.App.Service.InterFace;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    public class imge_tag_name_list_request : base_request, IRequest
    {
        public string tag_name { get; set; }

        public string Execute()
        {
            // The always-true "1=1" lets the optional filter append with a plain " AND".
            string sql = "SELECT file_path as image_path FROM r_tag_name WHERE 1=1 ";

            if (!string.IsNullOrEmpty(tag_name))
            {
                // Matches the tag as a substring and doubles single quotes so they stay inside the
                // literal.
                sql += string.Format(" AND tag_name LIKE '%{0}%'", tag_name.Replace("'", "''"));
            }

            return JsonConvert.SerializeObject(DataService.GetDataForSql<DataTable>(dbHelper, sql));

        }

        public string RequestName()
        {
            return "imge_tag_name_list_request";
        }
    }
}
