/*
 * Describes one ocs entry by serial number and version, with points, validity and creation dates,
 * and the machines under it. version_name is worked out from version on every read.
 */
#region

using System;

#endregion

namespace Tiger.App.Service.Models
{
    public class ocs
    {
        public string serial_no { get; set; }
        public string version { get; set; }

        /// <summary>
        /// Uses the same mapping as connection.GetEditionName, but unknown or null versions give an
        /// empty string instead of the input.
        /// </summary>
        public string version_name
        {
            get
            {
                if (true)
                    switch (version)
                    {
                        case "0":
                            return "免费版";
                        case "1":
                        case "社区版":
                            return "社区版";
                        case "2":
                        case "专业版":
                            return "专业版";
                        case "3":
                        case "企业版":
                            return "企业版";
                    }
                return "";
            }
        }

        public int points { get; set; }
        public DateTime valid_date { get; set; }
        public DateTime create_date { get; set; }

        public machinery[] machinerys { get; set; }
    }
}
