/*
 * Runs fixed database maintenance commands through DataService.ExecuteNonQuery, using the dbHelper
 * and serial_no that must be set before any call. Execute issues the default update and the two
 * purchase-order procedure commands in that order; the import-data command and the item-number
 * function setup are separate methods that Execute does not call.
 */
using System;
using System.Linq;
using Globals.Result;
using Tiger.DataAccessEx;
using Tiger.App.Service.Utility;

namespace Tiger.App.Service.Request
{
    [Obsolete("过时的类库")]
    public class update_data_base
    {
        internal Tiger.DataAccessEx.DbHelper dbHelper { get; set; }
        internal string serial_no { get; set; }
        /// <summary>
        /// Each command's result is discarded, so a failing step does not stop the ones after it.
        /// </summary>
        internal void Execute()
        {
            updateData();
            updateProcedure_purOrder_create();
            updateProcedure_purOrder_in();
        }

        /// <summary>
        /// 默认执行更新：update_default
        /// </summary>
        protected void updateData()
        {
            string strSql = "update_default";
            Tiger.App.Service.Utility.DataService.ExecuteNonQuery(dbHelper, strSql);
        }

        /// <summary>
        /// 创建存储过程
        /// </summary>
        protected void updateProcedure_purOrder_create()
        {
            string strSql = "procedure_purOrder_create";
            Tiger.App.Service.Utility.DataService.ExecuteNonQuery(dbHelper, strSql);
        }

        /// <summary>
        /// 创建采购存储过程
        /// </summary>
        protected void updateProcedure_purOrder_in()
        {
            string strSql = "procedure_purOrder_in";
            Tiger.App.Service.Utility.DataService.ExecuteNonQuery(dbHelper, strSql);
        }
        protected void updateProcedure_import_data()
        {
            string strSql = "procedure_import_data";
            Tiger.App.Service.Utility.DataService.ExecuteNonQuery(dbHelper, strSql);
        }

        protected void update_uf_auto_gen_item_no()
        {
            // Counts scalar functions ("FN") with this name so the function is created only when
            // it is absent.
            string strQry = "select count(1) from sys.objects where type='FN' and name='uf_auto_gen_item_no'";
            TigerResult<object> c = DataService.ExecuteScalar(dbHelper, strQry);
            // A failed query also returns, so nothing is created when existence cannot be
            // confirmed.
            if (!c.Result) return;
            if ((int)c.Data > 0)
            {
                return;
            }
            // The created function returns uniqueCode, a yymmdd date and a six-digit zero-padded
            // counter taken from sys_guid, reset to zero on a new day; for "PO" with stored
            // counter 41 on the same day it yields "PO" plus the date plus "000042".
            string strSql = "create FUNCTION [dbo].[uf_auto_gen_item_no] ( @uniqueCode varchar(10)) RETURNS VARCHAR(20) AS BEGIN DECLARE @autoID VARCHAR(10), @result VARCHAR(20), @date VARCHAR(10),@dateMax VARCHAR(10);SET @date = CONVERT ( VARCHAR ( 10 ), GETDATE (), 12 ) ;SELECT@dateMax = max(date),@autoID= isnull( max( autoid ), '0' ) FROM sys_guid WITH ( TABLOCKX ) WHERE uniquecode = @uniqueCode;IF @dateMax <> @date BEGIN SET @autoID = '0' END;SET @autoID = @autoID + 1;REPLICATE( '0', 6 - LEN ( @autoid ));UPDATE sys_guid WITH( HOLDLOCK )SET autoID = @autoID,date = @date + '' WHERE uniquecode = @uniquecode;SET @result = @uniqueCode + @date + REPLICATE ( '0', 6 - LEN ( @autoID ) ) + @autoID; RETURN @result; END";
            Tiger.App.Service.Utility.DataService.ExecuteNonQuery(dbHelper, strSql);
            return;
        }
    }
}
