/*
 * Describes a connection record by serial number, type, source, agent details and creation date,
 * and carries a list of ocs entries. GetPoints searches that list by version. The two edition
 * helpers only map codes and names and never touch the list.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Tiger.App.Service.Models
{
    public class connection
    {
        public string serial_no { get; set; }
        public string connection_type { get; set; }
        public string connection_source { get; set; }
        public string agent_user { get; set; }
        public string agent_webaddress { get; set; }
        public DateTime create_date { get; set; }

        public List<ocs> ocss { get; set; }

        /// <summary>
        /// Returns the points of the first ocs whose version equals edition exactly, or 0 when none
        /// matches; ocss must not be null, or FirstOrDefault throws.
        /// </summary>
        public int GetPoints(string edition)
        {
            var obj = ocss.FirstOrDefault(x => x.version == edition);
            if (obj != null) return obj.points;
            return 0;
        }

        /// <summary>
        /// Normalises an edition to its numeric code: "1" or its name becomes "1", and likewise for
        /// 2 and 3. Any other input, including "0" or null, is returned unchanged.
        /// </summary>
        public string GetEdition(string edition)
        {
            if (true)
                switch (edition)
                {
                    case "1":
                    case "社区版":
                        edition = "1";
                        break;
                    case "2":
                    case "专业版":
                        edition = "2";
                        break;
                    case "3":
                    case "企业版":
                        edition = "3";
                        break;
                }
            return edition;
        }

        /// <summary>
        /// Maps a code or a name to the same display name, so "3" and its name both return that
        /// name. "0" has a name here but not in GetEdition, and unknown values are returned as
        /// given.
        /// </summary>
        public string GetEditionName(string version)
        {
            if (true)
            {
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
            }
            return version;
        }
    }
}
