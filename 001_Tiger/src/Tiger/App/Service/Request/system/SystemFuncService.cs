using System;
using System.Collections.Generic;
using System.Linq;
using Globals.Enums;
using Tiger.App.Service.Models;

namespace Tiger.App.Service.Request.system
{
    /// <summary>
    /// App菜单：功能分类与功能（功能点见func，版本见login_request.getpower）
    /// </summary>
    public static class SystemFuncService
    {
        private const string W58 = "W58";
        private const string W57 = "W57";
        private const string W56 = "W56";

        /// <summary>
        /// 功能分类
        /// </summary>
        public static List<app_func_cls> GenarateFuncCls()
        {
            return new List<app_func_cls>
            {
                new app_func_cls { func_cls_id = 1, func_cls_name = "配送", sort_no = 1 },
                new app_func_cls { func_cls_id = 2, func_cls_name = "采购", sort_no = 2 },
                new app_func_cls { func_cls_id = 3, func_cls_name = "商品", sort_no = 3 },
                new app_func_cls { func_cls_id = 4, func_cls_name = "销售", sort_no = 4 },
                new app_func_cls { func_cls_id = 5, func_cls_name = "其他", sort_no = 5 }
            };
        }

        /// <summary>
        /// 功能列表
        /// </summary>
        public static List<app_func_list> GenarateFunc()
        {
            List<app_func_list> funcs = new List<app_func_list>();
            Add(funcs, func.distri_plan, 1, W58);
            Add(funcs, func.demand, 1, W58);
            Add(funcs, func.distri_task, 1, W58);
            Add(funcs, func.picking, 1, W58);
            Add(funcs, func.dtbt_pick_sep, 1, W58);
            Add(funcs, func.dtbt_load_car, 1, W58);
            Add(funcs, func.branch_recpt, 1, W58);
            Add(funcs, func.purchase, 2, W58, W57, W56);
            Add(funcs, func.purchase_rpt, 2, W58, W57, W56);
            Add(funcs, func.purchase_in, 2, W58);
            Add(funcs, func.purchase_validata_in, 2, W58);
            Add(funcs, func.item_add, 3, W58, W57, W56);
            Add(funcs, func.item_edit, 3, W58, W57, W56);
            Add(funcs, func.item_edit_price, 3, W58, W57, W56);
            Add(funcs, func.item_rpt, 3, W58, W57, W56);
            Add(funcs, func.invty_make, 3, W58, W57, W56);
            Add(funcs, func.posSale, 4, W57);
            Add(funcs, func.posSaleBatch, 4, W57);
            Add(funcs, func.clock, 5, W57);
            Add(funcs, func.in_common, 5, W57, W56);
            Add(funcs, func.collect, 5, W58, W57, W56);
            Add(funcs, func.allocate, 5, W57, W56);
            return funcs;
        }

        private static void Add(List<app_func_list> funcs, func f, int cls, params string[] versions)
        {
            funcs.Add(new app_func_list
            {
                func_id = f.ToString(),
                func_name = f.ToString(),
                func_cls = cls,
                func_version = string.Join(",", versions),
                sort_no = (int)f
            });
        }
    }
}
