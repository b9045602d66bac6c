/*
 * Records one machine listed under an ocs entry: uuid, model, and creation and last-login times
 * kept as strings.
 */
namespace Tiger.App.Service.Models
{
    public class machinery
    {
        public string uuid { get; set; }
        public string model { get; set; }
        public string create_date { get; set; }
        public string last_login { get; set; }
    }
}
