/*
 * Brings a SQL Server database reached through a DBChannelContainer up to the shape the
 * application expects by running check and create scripts, and records each finished step as true
 * in the container's CheckDic under a CheckDBType key. Most methods follow one pattern: run a
 * count query through DataService.ExecuteScalar, throw if the query itself fails, run a create
 * script when the count is zero or less, and set the flag only when the last statement succeeds.
 * Most SQL text comes from CommonGlobalsReadSql.GetSql by numeric key. Two functions are instead
 * embedded as literal CREATE statements. CheckAndUpdateMenu compares expected menu classes and
 * functions from SystemFuncService with the rows already stored and inserts any that are missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Tiger.App.Service.Models;
using Tiger.App.Service.Request.system;
using Tiger.App.Service.Tool;
using Tiger.DataAccessEx;

namespace Tiger.App.Service.Utility
{

    /// <summary>
    /// Stateless helper; all state lives in the DBChannelContainer passed in, so the same container
    /// must be handed to every check whose flag should end up in one CheckDic.
    /// </summary>
    public static class CheckAndUpdateDB
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public static void CheckAndUpdateDBInit(DBChannelContainer dbchannel)
        {
            // Both stored statements run before the update request, and their results are not
            // inspected, so a failure here does not stop the method.
            string SQL = CommonGlobalsReadSql.GetSql(6600);
            DataService.ExecuteNonQuery(dbchannel.Channel, SQL);

            SQL = CommonGlobalsReadSql.GetSql(8778);
            DataService.ExecuteNonQuery(dbchannel.Channel, SQL);

            // The request gets the container's serial number and the same channel, so its work
            // runs against the database prepared above.
            Request.update_data_base update_data_base = new Request.update_data_base { serial_no = dbchannel.SerialNo, dbHelper = dbchannel.Channel };
            update_data_base.Execute();
            // The allot-end check runs only from here, after update_data_base has executed; it can
            // throw if its count query fails, and then the init flag below is never set.
            CheckAndUpdatePr_Serv_ta_allot_end(dbchannel);
            // Set unconditionally once the steps above return without throwing; the
            // ExecuteNonQuery results above are not checked, so this flag means "ran", not
            // "succeeded".
            dbchannel.CheckDic[CheckDBType.checkDBInit] = true;
        }

        /// <summary>
        /// 是否存在存储过程自动生成单号uf_auto_gen_item_no
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void CheckAndUpdateFuncAutoGenItemNo(DBChannelContainer dbchannel)
        {
            // With no channel the method returns quietly and leaves the flag untouched.
            if (dbchannel.Channel == null)
            {
                return;
            }
            // Counts syscomments rows whose owning object is named uf_auto_gen_item_no; a positive
            // count means the function text is already stored.
            string SQL = @"select count(1) from syscomments t where object_name(t.id)='uf_auto_gen_item_no'";
            // ExecuteScalar returns a wrapper: Result says whether the query ran, ErrMessage holds
            // the failure text, and Data holds the scalar value.
            var queryRet = DataService.ExecuteScalar(dbchannel.Channel, SQL);
            // A failed count query is turned into an exception, so callers see a database error
            // rather than a missing flag.
            if (!queryRet.Result)
            {
                throw new Exception(queryRet.ErrMessage);
            }
            else
            {
                // Data is turned into a string and parsed as int; a null Data would throw here
                // before any create is attempted.
                if (int.Parse(queryRet.Data.ToString()) <= 0)
                {
                    // The created function returns a number of up to 30 characters for a prefix,
                    // shop and type. With @date_or_num = '1' it uses a one-character year piece
                    // and a default length of 8; any other value uses a four-character year piece
                    // and a default length of 6. With no po_item_serno row for the prefix, shop
                    // and type, it builds the first number from sequence 1 through
                    // palette.uf_get_prefix_zero and inserts a new row. Otherwise it reads the
                    // stored number, takes the larger of its sequence and the maximum stored one,
                    // and builds the next number from it.
                    string SQL2 = @"CREATE function [dbo].[uf_auto_gen_item_no]
                            (
                                @prefix varchar(20),
                                @shop varchar(10),
                                @type varchar(1),
                                @date_or_num varchar(1),
                                @lenth int
                            )
                            /**
                            生成单号算法,设计规则见《事业部2014开发_自动生成四级编码算法.xls》
                            */
                            RETURNS  varchar(30)
                            AS
                            BEGIN
                                declare @item_no varchar(30);    --单号变量
                                declare @curNum int;        --单号的当前流水号
                                declare @oldItem varchar(30);--原始单号
                                declare @oldNum varchar(20);--原始单号的流水号
                                declare @set_length int;	--设置的单号长度
                                declare @date_type_val varchar(10);--时间格式的定义
                                                                    
		                        --日期格式
		                        select @date_type_val = other1 FROM ob_item_type where item_type_id = '@NUMBER_DATE_FORMAT';
		                        if( @date_type_val is null ) begin
		                        	   select @date_type_val = 'yyyyMM'
		                        end else begin
		                        	if( @date_type_val not in ('d','dd','dm','Md','m','yy','yyyy','yyyyM','yyyyMM','yyyyMMd','yyyyMMdd','yyyyMd') )
		                        		select @date_type_val = 'yyyyMM'
		                        	else
		                        		select @date_type_val = LOWER(@date_type_val);
		                        end;
        
		                        --生成单号过程
		                        --类型
                                 if ( @date_or_num = '1' ) begin
		                        	 --按月顺序
		                        	IF EXISTS(select item_no from po_item_serno
		                        		  WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type ) BEGIN --√
		                        		  select top 1 
		                        				@oldItem = item_no,
		                        				@oldNum = CONVERT(VARCHAR, CONVERT(DECIMAL, Substring(item_no,charindex(CONVERT(char(1),year(getdate()))+'',item_no),30))) + '' --√
		                        				from po_item_serno WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type;
                                        if( @lenth <> '' ) select @set_length = @lenth;
		                        		else select @set_length = 8 ;
        
		                        		if( left(@oldItem,len(@prefix)) = @prefix )  begin  --√
                                            --流水号不足补0
                                            --表示单号被非软件的手工操作增加了流水号，那么取单号最大流水号
                                            if(  CONVERT(Int ,@oldNum) < Convert(int,LEFT((select MAX(Substring(item_no,charindex(CONVERT(char(1),year(getdate()))+'',item_no),30))from po_item_serno WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type ),len(@oldNum)))) begin
                                                 select @curNum =  CONVERT(Int, CONVERT(Int, (select MAX(Substring(item_no,charindex(CONVERT(char(1),year(getdate()))+'',item_no),30))from po_item_serno WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type ) ) )
                                            end else BEGIN
                                                 select @curNum =  CONVERT(Int, CONVERT(Int, Substring(@oldItem,charindex(CONVERT(char(1),year(getdate()))+'',@oldItem),30)) );
                                            end;

                                            --获取的后一个单号长度设置的流水号长度强制转化
                                            if( len(@curNum) > @set_length ) --√
                                                begin
                                                    if((@curNum+1+'').Length<@set_length)
                                                        begin
                                                            select  @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),@curNum + '',@set_length)
                                                        end
                                                     else
                                                        begin
                                                            select  @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),@curNum + '',len(@curNum+1+''))
                                                        end
                                                        --select  @item_no = @prefix + CONVERT(char(1),year(getdate())) + @curNum + '';
                                                end 
                                            else --√
                                            --流水号少补0
                                            begin 
                                                update po_item_serno set item_no = @prefix + CONVERT(char(1),year(getdate())) + REPLACE( SPACE(@set_length),' ','0') --√ 						
                                                select @item_no = Replace(item_no, CONVERT(varchar, CONVERT(Int, Substring(item_no,charindex(CONVERT(char(1),year(getdate()))+'',item_no),30)) ) , @curNum)  --√ 
                                                from po_item_serno WHERE item_prefix = @prefix AND item_shop = @shop AND item_type = @type ;	
                                                --固定流水号**********√
										
                                            end
                                        End else begin   --不是系统补的，由操作员强制修改的，直接生成下一个单号√
                                            if( @curNum+1 < Power(10 ,@set_length) )  --√
                                                begin
                                                 if((@curNum+1+'').Length<@set_length)
                                                    begin
                                                         select  @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),@curNum+1 + '',@set_length)
                                                     end
                                                  else
                                                    begin
                                                         select  @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),@curNum+1 + '',len(@curNum+1+''))
                                                     end
                                                    --select  @item_no = @prefix + convert(char(1),year(getdate())) + @curNum+1 + '';
                                                end else --称重√
                                                        select  @item_no = @prefix + convert(char(1),year(getdate())) + @curNum+1 + ''; 
                                                    end
                                        end
        
		                        	END ELSE BEGIN
                                        --不存在序列号
                                        if( @lenth <> '' )
                                               select @set_length = @lenth;
		                        		else
		                        		       select @set_length = 8;
		                        		-----------------
		                        		select @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),1+'', @set_length);
		                        		 ----------------
		                        		--select  @item_no = @prefix + convert(char(1),year(getdate())) + REPLACE( SPACE(@set_length),' ','0');
                                        insert into po_item_serno(item_prefix, item_date, item_no, item_shop, item_type, item_date_type, creator, table_name) VALUES
		                        		(@prefix, CONVERT(char(1),year(getdate())), @item_no ,@shop, @type, @date_or_num, null, null);
		                        	END;
		                        end else begin 									
                                    --按日顺序
		                        	IF EXISTS(	--select item_no from po_item_serno
		                        				--WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type )
                                                select item_no from po_item_serno
                                                    where item_prefix = @prefix and item_shop = @shop and item_type = @type )
                                    begin
                                        select top 1
		                        				    --@oldItem = item_no,
		                        				    --@oldNum = CONVERT(VARCHAR, CONVERT(DECIMAL, Substring(item_no,charindex(convert(char(4),year(getdate()))+'',item_no),30))) + ''
		                        				    --from po_item_serno WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type;
                                                    @oldItem = item_no,
		                        				    @oldNum = cast(cast(Substring(item_no,charindex(CONVERT(char(4),year(getdate()))+'',item_no),30)as int) as varchar)
		                        				    from po_item_serno WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type;
                                         if( @lenth <> '' )
                                               select @set_length = @lenth;
		                        		 else
		                        		       select @set_length = 6
        
		                        		if( left(@oldItem,len(@prefix)) = @prefix ) BEGIN
                                                --流水号不足补0
                                                --表示单号被非软件的手工操作增加了流水号，那么取单号最大流水号
                                                if( CONVERT( int,@oldNum) < convert(int,LEFT((select MAX(Substring(item_no,charindex(convert(char(4),year(getdate()))+'',item_no),30))from po_item_serno WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type ) ,len(@oldNum))) )
                                                        begin
                                                          select @curNum =  CONVERT(Int, CONVERT(Int, (select MAX(Substring(item_no,charindex(convert(Char(4),year(getdate()))+'',item_no),30))from po_item_serno WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type ) ) );
                                                        end else begin 
                                                               select @curNum =  CONVERT(Int ,CONVERT(DECIMAL,Substring(@oldItem,charindex(convert(char(4),year(getdate()))+'',@oldItem),30)) );
                                                        end;
                                        
                                                --获取的后一个单号长度设置的流水号长度强制转化
                                                if( len(@curNum) > @set_length ) 
                                                begin
                                                         if((@curNum+1+'').Length<@set_length)
                                                            begin
                                                                select  @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),@curNum  + '', @set_length)
                                                            end
                                                         else
                                                            begin
                                                                select  @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),@curNum  + '', len(@curNum+1+''))
                                                             end
                                                            --select  @item_no = @prefix + convert(char(4),year(getdate())) + @curNum  + ''; --√
                                                        end else begin
                                                                    --流水号少补0
                                                                    update po_item_serno
                                                                        set item_no = @prefix + convert(char(4),year(getdate())) + REPLACE( SPACE(@set_length),' ','0') 						
                                                                        select @item_no = Replace(item_no, CONVERT(varchar,(CONVERT(Integer, Substring(item_no,charindex(CONVERT(char(4),year(getdate()))+'',item_no),30)))), @curNum) --这个是针对旺瑞科特殊需求，如果单号增加尾码继续使用L并保持尾码递增，该功能作废 
                                                                        from po_item_serno WHERE  item_prefix = @prefix AND item_shop = @shop AND item_type = @type ;			
                                                    end
                                                End else begin --不是系统补的，由操作员强制修改的，直接生成下一个单号 √ 这个if存在被调用的可能
                                                    if((@curNum+1)<Power(10 ,@set_length)) 
                                                        begin
                                                               if((@curNum+1+'').Length<@set_length)
                                                                begin
                                                                    select @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),@curNum + 1 + '', @set_length);
                                                                end
                                                               else
                                                                begin
                                                                    select @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),@curNum + 1 + '', len(@curNum+1+''));
                                                                end
                                                           -- select @item_no = @prefix + convert(char(4),year(getdate())) + @curNum + 1 + ''; 
                                                        end else --称√
                                                             select  @item_no = @prefix + convert(char(4),year(getdate())) + @curNum + 1 + ''; 
                                                      end;
        
		                        	END ELSE BEGIN			
                                                if( @lenth <> '' )
                                                    select @set_length = @lenth;
		                        		        else
		                        		           select @set_length = 6;
                                        select @item_no = palette.uf_get_prefix_zero(@prefix,year(getdate()),1+'', @set_length);
                                       -- select @item_no = @prefix + convert(char(4),year(getdate())) + 1 + ''; --√
                                        insert into po_item_serno(item_prefix, item_date, item_no, item_shop, item_type, item_date_type, creator, table_name) VALUES
		                        		(@prefix, CONVERT(char(4),year(getdate())), @item_no ,@shop, @type, @date_or_num, null, null);
		                        	end;
		                        END;
                                RETURN @item_no;
        
        
                            END";
                    // The flag is set only when the CREATE succeeds; a failed CREATE leaves it
                    // unset and raises no exception.
                    if (DataService.ExecuteNonQuery(dbchannel.Channel, SQL2).Result)
                    {
                        dbchannel.CheckDic[CheckDBType.uf_auto_gen_item_no] = true;
                    }
                }
                else
                {
                    // The function already exists, so nothing is created and the check counts as
                    // done.
                    dbchannel.CheckDic[CheckDBType.uf_auto_gen_item_no] = true;
                }
            }
        }
        /// <summary>
        /// 是否存在uf_get_paydate---dbo.uf_get_paydate(@shop int,@as_item_no varchar(20))
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void Check_uf_get_paydate(DBChannelContainer dbchannel)
        {
            // With a null channel nothing runs and the flag is not set.
            if (dbchannel.Channel != null)
            {
                // Runs a stored statement first and ignores its result, then always issues the
                // CREATE below; there is no existence count in this method.
                string SQL = CommonGlobalsReadSql.GetSql(256272);
                DataService.ExecuteNonQuery(dbchannel.Channel, SQL);

                // The function reads SO0145 from sys_set as an int, defaulting to 0, and walks
                // forward one day at a time from now until a value is found or three months have
                // passed. With 0 it looks for a cc_data HOLIDAY row for shop 0 or the given shop
                // whose f equals the day as yyyymmdd (style 112). It returns the day on which the
                // lookup matched, because the loop has already added one day before exiting.
                // Example: a match on the first pass leaves the date at today + 1, and the
                // function returns today. With a nonzero setting, @li_paydate is given a non-null
                // month value on the first pass, so the loop runs once.
                string NewSQL = @"CREATE function [dbo].[uf_get_paydate](@shop int,@as_item_no varchar(20))
    returns datetime
as
begin
	declare @li_paydate varchar(10),@ls_paydate varchar(50),@ld_paydate datetime,
			@ls_date varchar(10),@li_yearmonth int;  
            
	select @li_yearmonth = isnull(convert(int,value),0) 
		from sys_set
    where field_code = 'SO0145';
    
	select @ls_date = char(10), @ld_paydate = getdate();
		
	while @li_paydate is null and @ld_paydate<=dateadd(month,3,getdate())
	begin
		set @ls_date = convert(varchar(10),@ld_paydate,112);
      
		if @li_yearmonth = 0 
			select @li_paydate=c
		  from cc_data 
			  where f = @ls_date and id_d = 'HOLIDAY' and shop in (0,@shop);
		else
		begin
            select  @li_paydate = convert(int,left(@ls_date,6)) 
		                      from uf_getbusidate(@shop,@as_item_no) as t
          select @li_paydate=convert(int,left(@ls_date,6));
          select @ls_paydate = f,@li_paydate = 0
			  from cc_data 
          where m=@li_paydate and 
                id_d = 'HOLIDAY' and 
                shop in (0,@shop);
		end
      select @ld_paydate = dateadd(day,1,@ld_paydate);
    end;
    
	return @ld_paydate-1;    
    
end";
                // Flag set only on a successful CREATE.
                if (DataService.ExecuteNonQuery(dbchannel.Channel, NewSQL).Result)
                {
                    dbchannel.CheckDic[CheckDBType.uf_get_paydate] = true;
                }
            }
        }

        /// <summary>
        /// 是否存在app_menu
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void CheckAndUpdateMenu(DBChannelContainer dbchannel)
        {
            // Both stored statements run unconditionally inside the try below before any menu rows
            // are read.
            string sqlCheck = CommonGlobalsReadSql.GetSql(39594);

            string sqlIran_sheet = CommonGlobalsReadSql.GetSql(41628);

            // Expected class ids and function ids come from SystemFuncService; these two lists are
            // the reference the database rows are compared against.
            List<int> funcclsArray = SystemFuncService.GenarateFuncCls().Select(t => t.func_cls_id).ToList();

            string[] funcArray = SystemFuncService.GenarateFunc().Select(t => t.func_id).ToArray();

            // Each id is appended followed by the stored separator, so the string ends with one
            // extra separator.
            string func_cls_str = string.Empty;
            funcclsArray.ForEach(t => func_cls_str += t.ToString() + CommonGlobalsReadSql.GetSql(44836));
            string func_str = string.Join(CommonGlobalsReadSql.GetSql(44836), funcArray);
            // TrimEnd strips only trailing ',' characters. The string.Join result on the line
            // above needs no trimming because Join puts no separator after the last element.
            func_cls_str = func_cls_str.TrimEnd(',');

            // The joined id lists are placed into stored query templates with string.Format, so
            // each query reads only rows for the expected ids.
            string sqliran_sheet_cls = string.Format(CommonGlobalsReadSql.GetSql(44842), func_cls_str);

            string sqliran_sheet_func = string.Format(CommonGlobalsReadSql.GetSql(44972), func_str);

            try
            {
                // Results of these two statements are ignored; an exception from them is caught by
                // the handler at the end and leaves the flag unset.
                DataService.ExecuteNonQuery(dbchannel.Channel, sqlCheck);
                DataService.ExecuteNonQuery(dbchannel.Channel, sqlIran_sheet);

                //获取菜单
                var tigerResult = DataService.GetDataForSql<DataTable>(dbchannel.Channel, sqliran_sheet_cls);

                //获取菜单功能ID
                var tigerResultFunc = DataService.GetDataForSql<DataTable>(dbchannel.Channel, sqliran_sheet_func);



                // Holds func_cls_id values already in the database. If the query failed or
                // returned no rows, the list stays empty and every expected class is treated as
                // missing.
                var db_func_cls_ids = new List<Int32>();


                // Each row's func_cls_id is converted with Convert.ToInt32, so a DBNull or
                // non-numeric value throws and ends up in the catch block.
                if (tigerResult.Result && tigerResult.Data.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in tigerResult.Data.Rows)
                    {
                        Int32 lmNu = Convert.ToInt32(dataRow["func_cls_id"]);
                        db_func_cls_ids.Add(lmNu);
                    }
                }

                // Set difference by Contains. Example: expected {1,2,3} with {1,3} stored gives
                // {2}, and only that class is inserted.
                var add_func_cls = funcclsArray.Where(t => !db_func_cls_ids.Contains(t)).ToArray();
                if (add_func_cls.Length > 0)
                {
                    // The class list is generated again and filtered to the missing ids, so the
                    // insert uses full objects (name, sort_no), not bare ids.
                    var add_func_cls_Arrag = SystemFuncService.GenarateFuncCls().Where(t => add_func_cls.Contains(t.func_cls_id)).ToList();
                    DataService.ExecuteNonQuery(dbchannel.Channel, GenarageInsertApp_func_cls(add_func_cls_Arrag.ToArray()));
                }

                // Function ids are strings, and the stored values are trimmed before comparison,
                // so padding on stored values does not make an existing function look missing.
                var db_func_ids = new List<String>();

                if (tigerResultFunc.Result && tigerResultFunc.Data.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in tigerResultFunc.Data.Rows)
                    {
                        // The column name is itself read through GetSql, so the column name comes
                        // from stored text.
                        db_func_ids.Add(dataRow[CommonGlobalsReadSql.GetSql(45114)].ToString().Trim());
                    }
                }


                // Same difference as for classes. If the function query failed, every expected
                // function id is inserted again.
                var add_func = funcArray.Where(t => !db_func_ids.Contains(t)).ToArray();
                if (add_func.Length > 0)
                {
                    var add_func_Arrag = Request.system.SystemFuncService.GenarateFunc().Where(t => add_func.Contains(t.func_id)).ToList();
                    DataService.ExecuteNonQuery(dbchannel.Channel, GenarageInsertApp_func(add_func_Arrag.ToArray()));
                }
                // Reached only when nothing above threw; the insert results are not checked.
                dbchannel.CheckDic[CheckDBType.app_menu] = true;
            }
            catch (Exception err)
            {
                // Any exception is logged with its full text and swallowed, so callers are not
                // told the menu step failed except through the missing flag.
                Logs.Error($"CheckAndUpdateMenu发生错误：", err.ToString());
            }
        }

        /// <summary>
        /// 是否存在存储过程Pr_Serv_po_plan_create--生成拣货单
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void CheckAndUpdatePr_Serv_po_plan_create(DBChannelContainer dbchannel)
        {
        }

        /// <summary>
        /// 是否存在存储过程Pr_Serv_ta_allot_end--调拨校码完成
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        private static void CheckAndUpdatePr_Serv_ta_allot_end(Object dbchannel)
        {
            // The parameter is object and is cast directly; anything other than a
            // DBChannelContainer throws InvalidCastException before the null test.
            DBChannelContainer container = (DBChannelContainer)dbchannel;
            if (container.Channel != null)
            {
                // Uses the shared count template (key 27270) that the other checks also use, with
                // another stored string placed into it; the scalar is read as a count.
                string SQL = string.Format(CommonGlobalsReadSql.GetSql(27270), CommonGlobalsReadSql.GetSql(27500));
                var queryRet = DataService.ExecuteScalar(container.Channel, SQL);
                if (!queryRet.Result)
                {
                    throw new Exception(queryRet.ErrMessage);
                }
                else
                {
                    // A count of zero or less triggers the stored create script; a positive count
                    // marks the check done without running anything.
                    if (int.Parse(queryRet.Data.ToString()) <= 0)
                    {
                        string CreateSQL = CommonGlobalsReadSql.GetSql(27544);

                        // The flag is set only if the create script succeeds; a failure leaves it
                        // unset without throwing.
                        if (DataService.ExecuteNonQuery(container.Channel, CreateSQL).Result)
                        {
                            container.CheckDic[CheckDBType.Pr_Serv_ta_allot_end] = true;
                        }
                    }
                    else
                    {
                        // Procedure already present, so the check is recorded as done.
                        container.CheckDic[CheckDBType.Pr_Serv_ta_allot_end] = true;
                    }
                }
            }
        }

        /// <summary>
        /// 检索存储过程Pr_Serv_po_plan_reply--批量回单
        /// </summary>
        /// <returns></returns>
        public static void CheckAndUpdatePr_Serv_po_plan_collect(DBChannelContainer dbchannel)
        {
            string NewSQL = CommonGlobalsReadSql.GetSql(150488);
            // Runs on the channel directly rather than through DataService, with no null test on
            // Channel and no result check. A container without a channel throws
            // NullReferenceException here.
            dbchannel.Channel.ExecuteNonQuery(NewSQL);

            NewSQL = CommonGlobalsReadSql.GetSql(150908);
            dbchannel.Channel.ExecuteNonQuery(NewSQL);
            // Set as soon as both statements have run, whatever they returned.
            dbchannel.CheckDic[CheckDBType.Pr_Serv_po_plan_collect] = true;
        }

        /// <summary>
        /// 是否存在pr_app_mrp_import_data
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void Check_pr_app_mrp_import_data(DBChannelContainer dbchannel)
        {
            string SQL = CommonGlobalsReadSql.GetSql(45172);
            if (dbchannel.Channel != null)
            {
                // The stored string read above is placed into the shared count template; unlike
                // the sheet checks, no statement runs before this count.
                string checkSql = string.Format(CommonGlobalsReadSql.GetSql(27270), SQL);
                var queryRet = DataService.ExecuteScalar(dbchannel.Channel, checkSql);
                if (!queryRet.Result)
                {
                    throw new Exception(queryRet.ErrMessage);
                }
                else
                {
                    // The start of the script depends on the count: one stored prefix when the
                    // count is zero or less, another when the object exists.
                    string CreateSQL = CommonGlobalsReadSql.GetSql(45220);
                    if (int.Parse(queryRet.Data.ToString()) > 0)
                    {
                        CreateSQL = CommonGlobalsReadSql.GetSql(45236);
                    }
                    // Both choices get the same stored body appended, so the script always runs
                    // whether or not the object exists; only its opening part differs.
                    CreateSQL = CreateSQL + CommonGlobalsReadSql.GetSql(45250);
                    // The flag follows the success of the combined script.
                    if (DataService.ExecuteNonQuery(dbchannel.Channel, CreateSQL).Result)
                    {
                        dbchannel.CheckDic[CheckDBType.pr_app_mrp_import_data] = true;
                    }
                }
            }
        }

        /// <summary>
        /// 是否存在pr_app_get_sheet_list
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void Check_pr_app_get_sheet_list(DBChannelContainer dbchannel)
        {
            string SQL = CommonGlobalsReadSql.GetSql(161702);

            if (dbchannel.Channel != null)
            {
                // Runs a stored statement before the count and ignores its result. The count then
                // decides whether the create script runs. Check_pr_app_get_sheet_info,
                // Check_pr_app_sheet_approve and Check_pr_app_sheet_delete follow this same order.
                DataService.ExecuteNonQuery(dbchannel.Channel, CommonGlobalsReadSql.GetSql(161748));
                string checkSql = string.Format(CommonGlobalsReadSql.GetSql(27270), SQL);
                var queryRet = DataService.ExecuteScalar(dbchannel.Channel, checkSql);
                if (!queryRet.Result)
                {
                    throw new Exception(queryRet.ErrMessage);
                }
                else
                {
                    // Only a count of zero or less leads anywhere. When the count is positive, no
                    // create runs and this method leaves the flag as it was, unlike the checks
                    // that set it in an else branch.
                    if (int.Parse(queryRet.Data.ToString()) <= 0)
                    {
                        string CreateSQL = CommonGlobalsReadSql.GetSql(161824);
                        // Flag set only when the create script succeeds.
                        if (DataService.ExecuteNonQuery(dbchannel.Channel, CreateSQL).Result)
                        {
                            dbchannel.CheckDic[CheckDBType.pr_app_get_sheet_list] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否存在pr_app_get_sheet_info
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void Check_pr_app_get_sheet_info(DBChannelContainer dbchannel)
        {
            string SQL = CommonGlobalsReadSql.GetSql(190754);

            if (dbchannel.Channel != null)
            {
                // Same order as the sheet-list check: stored statement first (result ignored),
                // then count, then create when the count is zero or less; the flag is set only by
                // a successful create.
                DataService.ExecuteNonQuery(dbchannel.Channel, CommonGlobalsReadSql.GetSql(190800));
                string checkSql = string.Format(CommonGlobalsReadSql.GetSql(27270), SQL);
                var queryRet = DataService.ExecuteScalar(dbchannel.Channel, checkSql);
                if (!queryRet.Result)
                {
                    throw new Exception(queryRet.ErrMessage);
                }
                else
                {
                    if (int.Parse(queryRet.Data.ToString()) <= 0)
                    {
                        string CreateSQL = CommonGlobalsReadSql.GetSql(190876);
                        if (DataService.ExecuteNonQuery(dbchannel.Channel, CreateSQL).Result)
                        {
                            dbchannel.CheckDic[CheckDBType.pr_app_get_sheet_info] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否存在pr_app_sheet_approve
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void Check_pr_app_sheet_approve(DBChannelContainer dbchannel)
        {
            string SQL = CommonGlobalsReadSql.GetSql(204020);

            if (dbchannel.Channel != null)
            {
                // Same sequence as the other sheet checks, with its own stored keys; a positive
                // count leaves the flag untouched.
                DataService.ExecuteNonQuery(dbchannel.Channel, CommonGlobalsReadSql.GetSql(204064));
                string checkSql = string.Format(CommonGlobalsReadSql.GetSql(27270), SQL);
                var queryRet = DataService.ExecuteScalar(dbchannel.Channel, checkSql);
                if (!queryRet.Result)
                {
                    throw new Exception(queryRet.ErrMessage);
                }
                else
                {
                    if (int.Parse(queryRet.Data.ToString()) <= 0)
                    {
                        string CreateSQL = CommonGlobalsReadSql.GetSql(204138);
                        if (DataService.ExecuteNonQuery(dbchannel.Channel, CreateSQL).Result)
                        {
                            dbchannel.CheckDic[CheckDBType.pr_app_sheet_approve] = true;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 是否存在pr_app_sheet_delete
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void Check_pr_app_sheet_delete(DBChannelContainer dbchannel)
        {
            string SQL = CommonGlobalsReadSql.GetSql(209380);

            if (dbchannel.Channel != null)
            {
                // Same sequence again: stored statement, count query, create on zero or less, flag
                // only on a successful create.
                DataService.ExecuteNonQuery(dbchannel.Channel, CommonGlobalsReadSql.GetSql(209422));
                string checkSql = string.Format(CommonGlobalsReadSql.GetSql(27270), SQL);
                var queryRet = DataService.ExecuteScalar(dbchannel.Channel, checkSql);
                if (!queryRet.Result)
                {
                    throw new Exception(queryRet.ErrMessage);
                }
                else
                {
                    if (int.Parse(queryRet.Data.ToString()) <= 0)
                    {
                        string CreateSQL = CommonGlobalsReadSql.GetSql(209494);
                        if (DataService.ExecuteNonQuery(dbchannel.Channel, CreateSQL).Result)
                        {
                            dbchannel.CheckDic[CheckDBType.pr_app_sheet_delete] = true;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 必須存在uf_realtime_stock
        /// </summary>
        /// <param name="dbchannel"></param>
        /// <returns></returns>
        public static void Check_uf_realtime_stock(DBChannelContainer dbchannel)
        {
            // With no channel nothing runs; a failed query throws, as in the other checks.
            if (dbchannel.Channel != null)
            {
                string SQL = CommonGlobalsReadSql.GetSql(218450);
                var tigerResult = DataService.ExecuteScalar(dbchannel.Channel, SQL);
                if (!tigerResult.Result)
                {
                    throw new Exception(tigerResult.ErrMessage);
                }
                else
                {
                    // The branch keys on exactly 1. Any other value (for example 0 or 2) marks the
                    // check done without running a script, and only a result of 1 runs the stored
                    // create script.
                    if (int.Parse(tigerResult.Data.ToString()) != 1)
                    {
                        dbchannel.CheckDic[CheckDBType.uf_realtime_stock] = true;
                    }
                    else
                    {
                        // The flag follows the success of this script; on failure it stays unset
                        // and no exception is raised.
                        string CreateSQL = CommonGlobalsReadSql.GetSql(219024);
                        if (DataService.ExecuteNonQuery(dbchannel.Channel, CreateSQL).Result)
                        {
                            dbchannel.CheckDic[CheckDBType.uf_realtime_stock] = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 生成写 新单添加权限系的SQL
        /// </summary>
        /// <param name="app_func_clsArray"></param>
        /// <returns></returns>
        private static string GenarageInsertApp_func_cls(object app_func_clsArray)
        {
            // Builds one batch of statements, one line per entry, and CheckAndUpdateMenu runs it
            // with a single ExecuteNonQuery.
            StringBuilder SQLBuilder = new StringBuilder();
            // The argument is cast to app_func_cls[], so passing a List or another type throws
            // InvalidCastException; the caller passes ToArray() for this reason. An empty array
            // yields an empty string.
            var app_func_cls_Arrag = (app_func_cls[])app_func_clsArray;
            for (int i = 0; i < app_func_cls_Arrag.Length; i++)
            {
                app_func_cls app_func_cls = app_func_cls_Arrag[i];
                // id, name and sort_no fill the stored template's placeholders in that order, and
                // each value is written into the SQL text by string.Format.
                SQLBuilder.AppendLine(string.Format(CommonGlobalsReadSql.GetSql(263250), app_func_cls.func_cls_id, app_func_cls.func_cls_name, app_func_cls.sort_no));
            }
            return SQLBuilder.ToString();
        }

        /// <summary>
        /// 生成写 新单添加功能的SQL
        /// </summary>
        /// <param name="funcArray"></param>
        /// <returns></returns>
        private static string GenarageInsertApp_func(object funcArray)
        {
            StringBuilder SQLBuilder = new StringBuilder();
            // Same cast rule as the class builder: the argument must be an app_func_list[].
            var app_func_list_Arrag = (app_func_list[])funcArray;
            for (int i = 0; i < app_func_list_Arrag.Length; i++)
            {
                app_func_list app_func_list = app_func_list_Arrag[i];
                // Ten fields fill the stored template's placeholders {0} to {9} in this order.
                // Reordering the arguments changes which column each value lands in.
                SQLBuilder.AppendLine(string.Format(CommonGlobalsReadSql.GetSql(263418), app_func_list.func_id, app_func_list.func_name, app_func_list.func_cls, app_func_list.func_version, app_func_list.sort_no, app_func_list.func_href, app_func_list.func_parm, app_func_list.other1, app_func_list.other2, app_func_list.other3));
            }
            // AppendLine ends every statement with a line break, so the batch holds one statement
            // per line.
            return SQLBuilder.ToString();
        }

    }
}
