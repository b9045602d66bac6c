namespace Tiger.App.Service.Models
{
    public class user
    {
        public string branch_no { get; set; }

        public string edition { get; set; }

        public app_func_cls[] func_clss { get; set; }

        public app_func_list[] funcs { get; set; }

        public string itemRepeat { get; set; }

        public string oper_id { get; set; }

        public string oper_user { get; set; }

        public ReviewFlagEntity[] review_flags { get; set; }

        public string terminal { get; set; }

        public string use_2unit_flag { get; set; }

        public string valid_date { get; set; }

        public string version_name { get; set; }

        public string oper_jur { get; set; }

        public string brand_no { get; set; }
    }
}
