using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Text;
using Globals.Enums;
using Globals.Result;
using Tiger.App.Service.Models;
using Tiger.App.Service.Tool;
using Tiger.DataAccessEx;

namespace Tiger.App.Service.Utility
{
    /// <summary>
    /// 公共方法：参数、路径、文件、分页、用户权限与授权点数
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// 按序号存放的SQL（不在此处提供，GetSqlText返回null）
        /// </summary>
        public static DbHelper dbHelper
        {
            get { return null; }
        }

        /// <summary>
        /// 用户分类缓存（serial_no + oper_id）
        /// </summary>
        private static readonly Dictionary<string, string> clsCache = new Dictionary<string, string>();

        private static readonly object cacheLock = new object();

        /// <summary>
        /// 创建Sql参数
        /// </summary>
        public static SqlParameter CreateDbParameter(string name, object value)
        {
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// 程序目录下 serial_no\sub 的路径（不存在时创建）
        /// </summary>
        public static string getCurrentPath(string serial_no, string sub)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            if (!string.IsNullOrEmpty(serial_no))
            {
                path += "\\" + serial_no;
            }
            if (!string.IsNullOrEmpty(sub))
            {
                path += "\\" + sub.TrimEnd('\\', '/');
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// 写入一页数据文件 key-page.json（path文件夹下），首页时key（带文件夹时只取其名）加上时间戳；返回文件全名
        /// </summary>
        public static string WriteData(string serial_no, string writekey, string path, string json, int page, ref string key)
        {
            string dir = getCurrentPath(serial_no, writekey);
            if (!string.IsNullOrEmpty(path))
            {
                dir += "\\" + path.TrimEnd('\\', '/');
            }
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (page <= 1)
            {
                key = key.Substring(key.LastIndexOf('\\') + 1) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            string file = dir + "\\" + key + "-" + page + ".json";
            File.WriteAllText(file, json ?? "", Encoding.UTF8);
            return file;
        }

        /// <summary>
        /// 分页信息
        /// </summary>
        public static Total GetTotal(int page, int pageSize, int totalCount)
        {
            int totalPage = pageSize > 0 ? (totalCount + pageSize - 1) / pageSize : (totalCount > 0 ? 1 : 0);
            return new Total(totalCount, totalPage, page);
        }

        /// <summary>
        /// 统计总条数的SQL
        /// </summary>
        public static string GetCountSql(string table, string where, string orderBy, int pageSize)
        {
            string sql = "select count(1) as total_count from " + table;
            if (!string.IsNullOrEmpty(where))
            {
                sql += " where " + where;
            }
            return sql;
        }

        /// <summary>
        /// 用户可管理的商品分类（缓存，refresh时重新读取）
        /// </summary>
        public static string GetClsforUser(DbHelper dbHelper, string serial_no, string oper_id, bool refresh)
        {
            string key = serial_no + "|" + oper_id;
            lock (cacheLock)
            {
                if (!refresh && clsCache.ContainsKey(key))
                {
                    return clsCache[key];
                }
            }
            var result = DataService.ExecuteScalar(dbHelper, "select cls_code from [user] where oper_id=@oper_id", CreateDbParameter("@oper_id", oper_id));
            string cls = result.Result && result.Data != null && result.Data != DBNull.Value ? result.Data.ToString().Trim() : "";
            lock (cacheLock)
            {
                clsCache[key] = cls;
            }
            return cls;
        }

        /// <summary>
        /// 用户的拣货组（空表示不限）
        /// </summary>
        public static string GetPickGroupforUser(DbHelper dbHelper, string serial_no, string oper_id)
        {
            var result = DataService.ExecuteScalar(dbHelper, "select pick_gp from [user] where oper_id=@oper_id", CreateDbParameter("@oper_id", oper_id));
            return result.Result && result.Data != null && result.Data != DBNull.Value ? result.Data.ToString().Trim() : "";
        }

        /// <summary>
        /// 拣货组与分类对应表
        /// </summary>
        public static DataTable GetPickGroup(DbHelper dbHelper, string serial_no)
        {
            var result = DataService.GetDataForSql<DataTable>(dbHelper, "select @serial_no as serial_no,pick_gp,class_no from ta_pick_group", CreateDbParameter("@serial_no", serial_no ?? ""));
            return result.Result ? result.Data : new DataTable();
        }

        /// <summary>
        /// 门店编号列表（逗号分隔）转为门店名称列表
        /// </summary>
        public static string ConvertBranchList(DbHelper dbHelper, string branch_no_list, string serial_no)
        {
            if (string.IsNullOrEmpty(branch_no_list))
            {
                return "";
            }
            List<string> names = new List<string>();
            foreach (string branch_no in branch_no_list.Split(','))
            {
                var result = DataService.ExecuteScalar(dbHelper, "select branch_name from branch where branch_no=@branch_no", CreateDbParameter("@branch_no", branch_no.Trim()));
                names.Add(result.Result && result.Data != null && result.Data != DBNull.Value ? result.Data.ToString() : branch_no);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// 用户权限（功能:值）
        /// </summary>
        public static List<power> GetUserRights(DbHelper dbHelper, string oper_id)
        {
            List<power> powers = new List<power>();
            foreach (KeyValuePair<string, string> pair in GetUserFuncs(dbHelper, oper_id))
            {
                func f;
                if (Enum.TryParse(pair.Key, out f))
                {
                    powers.Add(new power(f, pair.Value));
                }
            }
            return powers;
        }

        /// <summary>
        /// 用户可用功能（func_id → 权限值）
        /// </summary>
        public static Dictionary<string, string> GetUserFuncs(DbHelper dbHelper, string oper_id)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            var result = DataService.GetDataForSql<DataTable>(dbHelper, "select func_id,power from app_user_func where oper_id=@oper_id", CreateDbParameter("@oper_id", oper_id));
            if (result.Result)
            {
                foreach (DataRow row in result.Data.Rows)
                {
                    map[row["func_id"].ToString()] = row["power"].ToString();
                }
            }
            return map;
        }

        /// <summary>
        /// 用户单据审核标记
        /// </summary>
        public static TigerResult<List<ReviewFlagEntity>> GetReviewFlags(DbHelper dbHelper, string oper_id)
        {
            return DataService.GetDataForSql<List<ReviewFlagEntity>>(dbHelper, "select sheet_type,review_flag from app_user_review where oper_id=@oper_id", CreateDbParameter("@oper_id", oper_id));
        }

        /// <summary>
        /// 系统参数值，无则返回默认值
        /// </summary>
        public static string GetSystemOptionValue(DbHelper dbHelper, string key, string defaultValue)
        {
            var result = DataService.ExecuteScalar(dbHelper, "select ctrl_text from sys_ctrl where ctrl_key=@ctrl_key", CreateDbParameter("@ctrl_key", key));
            if (result.Result && result.Data != null && result.Data != DBNull.Value)
            {
                return result.Data.ToString();
            }
            return defaultValue;
        }

        /// <summary>
        /// 是否开启自动校验（短码查询）
        /// </summary>
        public static bool GetAutoCheckSetting(DbHelper dbHelper)
        {
            return GetSystemOptionValue(dbHelper, "auto_check", "0") == "1";
        }

        /// <summary>
        /// 最近进货的商品
        /// </summary>
        public static DataTable LatelyPurItems(DbHelper dbHelper, DateTime start, DateTime end, string class_no, string branch_no, string search, bool distinct)
        {
            string sql = "select " + (distinct ? "distinct " : "") + "d.item_no as ITEMNO,i.class_no from wh_inout m inner join wh_inout_detail d on m.sheet_no=d.sheet_no inner join item i on d.item_no=i.item_no where m.oper_date between @start and @end";
            List<SqlParameter> ps = new List<SqlParameter>();
            ps.Add(CreateDbParameter("@start", start));
            ps.Add(CreateDbParameter("@end", end));
            if (!string.IsNullOrEmpty(class_no))
            {
                sql += " and i.class_no like @class_no";
                ps.Add(CreateDbParameter("@class_no", class_no + "%"));
            }
            if (!string.IsNullOrEmpty(branch_no))
            {
                sql += " and m.branch_no=@branch_no";
                ps.Add(CreateDbParameter("@branch_no", branch_no));
            }
            if (!string.IsNullOrEmpty(search))
            {
                sql += " and (d.item_no like @search or i.item_name like @search)";
                ps.Add(CreateDbParameter("@search", "%" + search + "%"));
            }
            var result = DataService.GetDataForSql<DataTable>(dbHelper, sql, ps.ToArray());
            if (!result.Result)
            {
                throw new Exception(result.ErrKey + ":" + result.ErrMessage);
            }
            return result.Data;
        }

        /// <summary>
        /// 取单号（uf_auto_gen_item_no），失败返回空串
        /// </summary>
        public static string GetSheetNo(DbHelper dbHelper, string prefix)
        {
            var result = DataService.ExecuteScalar(dbHelper, "select dbo.uf_auto_gen_item_no(@prefix)", CreateDbParameter("@prefix", prefix));
            if (result.Result && result.Data != null && result.Data != DBNull.Value)
            {
                return result.Data.ToString();
            }
            return "";
        }

        /// <summary>
        /// 消息编码对应的提示（消息表不在源码中，返回null）
        /// </summary>
        public static string GetMessageByCode(int code)
        {
            return null;
        }

        /// <summary>
        /// 密码加密（MD5，32位）
        /// </summary>
        public static string EncyptPass(string password, bool upper)
        {
            string hash = Tiger.Global.MD5Helper.GetMD5HashFromByte(Encoding.UTF8.GetBytes(password ?? ""));
            return upper ? hash.ToUpper() : hash;
        }

        /// <summary>
        /// 校验授权点数：同一序列号同一版本在用设备数不超过点数
        /// </summary>
        public static TigerResult<string> ValidataPoints(string serial_no, string edition, string uuid, string model, int points, string oper)
        {
            DbHelper db = ConnectionSetting.OnlineSourceDB;
            var used = DataService.ExecuteScalar(db, "select count(1) from register where serial_no=@serial_no and version=@version and uuid<>@uuid and points>0",
                CreateDbParameter("@serial_no", serial_no), CreateDbParameter("@version", edition), CreateDbParameter("@uuid", uuid));
            if (!used.Result)
            {
                return new TigerResult<string>(false, used.ErrMessage) { ErrKey = used.ErrKey };
            }
            if (Convert.ToInt32(used.Data) >= points)
            {
                return new TigerResult<string>(false, string.Format("授权点数已用完({0})", points)) { ErrKey = "license.check.failed.maxmuch" };
            }
            var save = DataService.ExecuteNonQuery(db, "delete from register where serial_no=@serial_no and uuid=@uuid;insert into register(serial_no,version,uuid,model,oper,points,create_date) values(@serial_no,@version,@uuid,@model,@oper,1,getdate())",
                CreateDbParameter("@serial_no", serial_no), CreateDbParameter("@version", edition), CreateDbParameter("@uuid", uuid),
                CreateDbParameter("@model", model), CreateDbParameter("@oper", oper));
            if (!save.Result)
            {
                return new TigerResult<string>(false, save.ErrMessage) { ErrKey = save.ErrKey };
            }
            return new TigerResult<string>(true, "");
        }

        /// <summary>
        /// 更新设备占用点数（uuid为空时为该序列号全部设备）
        /// </summary>
        public static TigerResult<int> UpdatePointUse(string serial_no, string uuid, int points)
        {
            return DataService.ExecuteNonQuery(ConnectionSetting.OnlineSourceDB, "update register set points=@points where serial_no=@serial_no and (@uuid='' or uuid=@uuid)",
                CreateDbParameter("@points", points), CreateDbParameter("@serial_no", serial_no), CreateDbParameter("@uuid", uuid ?? ""));
        }

        /// <summary>
        /// 清除本序列号的缓存
        /// </summary>
        public static void ClearCach(string serial_no)
        {
            lock (cacheLock)
            {
                List<string> keys = new List<string>(clsCache.Keys);
                foreach (string key in keys)
                {
                    if (key.StartsWith(serial_no + "|"))
                    {
                        clsCache.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// 删除本序列号下载的数据文件
        /// </summary>
        public static void ClearData(string serial_no, string writekey)
        {
            string path = getCurrentPath(serial_no, writekey);
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// 图片缩放到指定高宽，overturn时旋转90度
        /// </summary>
        public static Bitmap ZoomImage(Image img, int height, int width, bool overturn)
        {
            if (overturn)
            {
                img.RotateFlip(RotateFlipType.Rotate90FlipNone);
            }
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.DrawImage(img, 0, 0, width, height);
            }
            return bmp;
        }
    }

    /// <summary>
    /// 按序号存放的SQL文本（数据不在源码中，返回null）
    /// </summary>
    public static class SqlTextExtension
    {
        public static string GetSqlText(this DbHelper dbHelper, int id)
        {
            return null;
        }
    }
}
