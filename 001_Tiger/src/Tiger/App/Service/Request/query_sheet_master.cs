/*
 * Holds one sheet header as plain settable string properties with no logic of its own. Numeric and
 * date values such as sheet_amt, sheet_qty and oper_date are kept as text, so any parsing falls to
 * the code that reads them.
 */
using Tiger.App.Service;
using Tiger.App.Service.InterFace;
using Newtonsoft.Json;

namespace Tiger.App.Service.Request
{
  public class query_sheet_master
  {
    public string id { get; set; }
    public string sheet_no { get; set; }
    public string branch_no { get; set; }
    public string branch_name { get; set; }
    public string d_branch_no { get; set; }
    public string d_branch_name { get; set; }
    public string supcust_no { get; set; }
    public string supcust_name { get; set; }
    public string sheet_flag { get; set; }
    public string approve_flag { get; set; }
    /// <summary>
    /// No format is enforced here, so any string, including an empty one, is accepted.
    /// </summary>
    public string oper_date { get; set; }
    public string sheet_amt { get; set; }
    public string sheet_qty { get; set; }
    public string oper_id { get; set; }
    public string oper_name { get; set; }
    public string remark { get; set; }
  }
}
