using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tiger;
using TigerData.Client.Model;
using Tiger.MiddleWare.Models;
using Tiger.MiddleWare.Service.BLL;
using System.ServiceModel.Web;
using System.ServiceModel;

namespace Tiger.MiddleWare.Service
{
	public abstract partial class MiddleWareBase : IMiddleWare
	{
		#region 准备、注销营业相关
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYAddStorageInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string cartData)
		{
			W82RetMsg msg = new W82RetMsg();

			if (true == GlobalHelper.MustUpGrade)
			{
				msg = new W82RetMsg();
				msg.State = false;
				msg.Msg = "收银机程序过于陈旧，需要更新，请与厂家联系！";
				return msg;
			}

			else if (!CheckRegister.UserRights.HasRights())
			{
				msg = new W82RetMsg();
				msg.State = false;
				msg.Msg = "程序未注册，请联系供应商！";
				return msg;
			}
			if (GlobalHelper.StopRights == true)
			{
				msg = new W82RetMsg();
				msg.State = false;
				msg.Msg = "程序已经超期,请联系商务!";
				return msg;
			}

			return BLL.ESale.ESaleHelper.AddStorageInfo(branchNo, terminalNo, verData, shopData, timeData, cartData);

		}

		/// <summary>
		/// 添加商品数据调用
		/// </summary>
		/// <param name="branchNo"></param>
		/// <param name="terminalNo"></param>
		/// <param name="verData"></param>
		/// <param name="shopData"></param>
		/// <param name="timeData"></param>
		/// <param name="cartData"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg ZYAddGoodsStocksInfo(string branchNo, string terminalNo, string verData, string shopData, string timeData, string cartData)
		{

			W82RetMsg msg = new W82RetMsg();
			if (true == GlobalHelper.MustUpGrade)
			{
				msg = new W82RetMsg();
				msg.State = false;
				msg.Msg = "收银机程序过于陈旧，需要更新，请与厂家联系！";
				return msg;
			}

			if (!CheckRegister.UserRights.HasRights())
			{
				msg = new W82RetMsg();
				msg.State = false;
				msg.Msg = "程序未注册，请联系供应商！";
				return msg;
			}
			if (GlobalHelper.StopRights == true)
			{
				msg = new W82RetMsg();
				msg.State = false;
				msg.Msg = "程序已经超期,请联系商务!";
				return msg;
			}

			return BLL.ESale.ESaleHelper.AddGoodsStocksInfo(branchNo, terminalNo, verData, shopData, timeData, cartData);

		}

		#endregion
		#region 下载计算服务
		/// <summary>
		/// 退单计算
		/// </summary>
		/// <param name="branchNo"></param>
		/// <param name="terminalNo"></param>
		/// <param name="verData"></param>
		/// <param name="shopData"></param>
		/// <param name="timeData"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual CalculatorReturnOrderInfo ZYReturnCalculator(string branchNo, string terminalNo, string verData,
			string shopData, string timeData, string userData, string cardData, string addressData, string cartData)
		{
			CalculatorReturnOrderInfo info = new CalculatorReturnOrderInfo();

			if (true == GlobalHelper.MustUpGrade)
			{
				info = new CalculatorReturnOrderInfo();
				info.State = false;
				info.Message = "收银机程序过于陈旧，需要更新，请与厂家联系！";
				return info;
			}
			if (!CheckRegister.UserRights.HasRights())
			{
				info = new CalculatorReturnOrderInfo();
				info.State = false;
				info.Message = "程序未注册，请联系供应商！";
				return info;
			}
			if (GlobalHelper.StopRights == true)
			{
				info = new CalculatorReturnOrderInfo();
				info.State = false;
				info.Message = "程序已经超期,请联系商务!";
				return info;
			}

			return BLL.ESale.ESaleHelper.ReturnCalculator(branchNo, terminalNo, verData, shopData, timeData, userData, cardData, addressData, cartData);
		}

        #endregion
		/// <summary>
		/// 中台提供供应商商品进定出流水（分页）
		/// </summary>
		/// <param name="supNo">供应商编号</param>
		/// <param name="startDate">开始时间：格式：2017-02-14 13:20:10 eg：【2017-02-14 13:20:10】</param>
		/// <param name="endDate">结束时间</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82SupItemInOutFlow[] GetItemInOutFlowOfSup(string supNo, DateTime startDate, DateTime endDate)
		{
			return ItemInOutHelper.GetSupItemInOutFlows(supNo, startDate, endDate);
		}

		/// <summary>
		/// 获取一定数量的商品信息
		/// </summary>
		/// <param name="itemIndex">较小商品唯一号</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82ItemInfo[] GetItemInfo(int itemIndex)
		{
			return ItemInOutHelper.GetItemInfo(itemIndex);
		}

		/// <summary>
		/// 获取商品图片
		/// </summary>
		/// <param name="itemNo">商品编号</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetItemImageMsg GetItemImage(string itemNo)
		{
			return ItemInOutHelper.GetItemImage(itemNo);
		}

		#region 同行门店进销存日统计
		/// <summary>
		/// 同行门店上传日销存日统计
		/// </summary>
		/// <param name="sheet"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg InsertCoBigBuySheet(W82CoBigBuySheet sheet)
		{
			return ItemInOutHelper.InsertCoBigBuySheet(sheet);
		}

		/// <summary>
		/// 获取日销存统计信息
		/// </summary>
		/// <param name="isCompress"></param>
		/// <param name="startDate">起始日期 yyyy-MM-dd</param>
		/// <param name="endDate">截止日期 yyyy-MM-dd</param>
		/// <param name="data">销存数据</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg GetCoBigBuySheetByOne(out byte[] data, bool isCompress, string startDate, string endDate)
		{
			return ItemInOutHelper.GetCoBigBuySheetByOne(out data, isCompress, startDate, endDate);
		}
		#endregion

		#region 打印模板下载
		/// <summary>
		/// 获取打印模板
		/// </summary>
		/// <param name="type">
		///     模板类型1.推荐商品模板, 2.价签模板, 3.POP模板, 4.优惠券模板 , 5.公告模板(可自主增加模板)
		/// </param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82ParameterInfo[] GetParameterInfo(int type)
		{
			return ItemInOutHelper.GetParameterInfo(type);
		}
		#endregion

		#region 获取前一天的VIP明细下载
		/// <summary>
		/// 获取前一天的VIP明细信息
		/// </summary>
		/// <param name="operDate"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual byte[] GetVIPInfoOfFile(string operDate)
		{
			return ItemInOutHelper.GetVIPInfoOfFile(operDate);
		}

        #endregion
        #region 中台商品数据同步

		#region 基础资料接口
		/// <summary>
		/// 获取分类信息
		/// 
		/// </summary>
		/// <param name="data">分类信息,gzip_194B</param>
		/// <param name="isCompress">是否压缩</param>
		/// <param name="endDate">截止日期</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetALLClassInfo(out byte[] data, bool isCompress, string endDate)
		{
			return ElementaryHelper.TYGetALLClassInfo(out data, isCompress, endDate);
		}
		/// <summary>
		/// 删除分类信息
		/// 如要删除的数据明细中的 商品被其它基础数据引用则不能直接删除
		/// 如当前用户使用的供应商就不能被删除
		/// </summary>
		/// <param name="classNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYDeleteClassInfo(string classNo)
		{
			return ElementaryHelper.TYDeleteClassInfo(classNo);
		}
		/// <summary>
		/// 更新分类信息
		/// 
		/// </summary>
		/// <param name="classNo">分类编号（wms_classNo）</param>
		/// <param name="editColumns">wms_classNo,wms_branchNo,wms_fclassNo,wms_className</param>
		/// <param name="newClassInfo">分类信息的json字符串</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYUpdateClassInfo(string classNo, string[] editColumns, W82TYClassInfo newClassInfo)
		{
			return ElementaryHelper.TYUpdateClassInfo(classNo, editColumns, newClassInfo);
		}
		/// <summary>
		/// 获取商品单位信息
		/// 
		/// </summary>
		/// <param name="data">单位信息,gzip_194B</param>
		/// <param name="isCompress">是否压缩</param>
		/// <param name="endDate">截止日期</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetALLUnitInfo(out byte[] data, bool isCompress, string endDate)
		{
			return ElementaryHelper.TYGetALLUnitInfo(out data, isCompress, endDate);
		}
		/// <summary>
		/// 删除单位信息数据完成
		/// </summary>
		/// <param name="unitNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYDeleteUnitInfo(string unitNo)
		{
			return ElementaryHelper.TYDeleteUnitInfo(unitNo);
		}
		/// <summary>
		/// 更新单位信息
		/// 
		/// </summary>
		/// <param name="unitNo">单位编号</param>
		/// <param name="editColumns">wms_unitNo,wms_unitName,wms_ifIntUnit</param>
		/// <param name="newUnitInfo">单位信息的Json字符串</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYUpdateUnitInfo(string unitNo, string[] editColumns, W82TYUnitInfo newUnitInfo)
		{
			return ElementaryHelper.TYUpdateUnitInfo(unitNo, editColumns, newUnitInfo);
		}
		/// <summary>
		/// 获取所有品牌信息
		/// 
		/// </summary>
		/// <param name="data">品牌信息,gzip_194B</param>
		/// <param name="isCompress">是否压缩</param>
		/// <param name="endDate">截止日期</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetAllBrandInfo(out byte[] data, bool isCompress, string endDate)
		{
			return ElementaryHelper.TYGetAllBrandInfo(out data, isCompress, endDate);
		}
		/// <summary>
		/// 删除品牌分类信息
		/// </summary>
		/// <param name="brandNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYDeleteBrandInfo(string brandNo)
		{
			return ElementaryHelper.TYDeleteBrandInfo(brandNo);
		}
		/// <summary>
		/// 更新品牌分类信息
		/// </summary>
		/// <param name="brandNo">分类编号</param>
		/// <param name="editColumns">wms_brandNo,wms_fbrandNo,wms_brandName</param>
		/// <param name="newBrandInfo">分类信息的json字符串</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYUpdateBrandInfo(string brandNo, string[] editColumns, W82TYBrandInfo newBrandInfo)
		{
			return ElementaryHelper.TYUpdateBrandInfo(brandNo, editColumns, newBrandInfo);
		}
		/// <summary>
		///获取供应商信息
		/// </summary>
		/// <param name="data"></param>
		/// <param name="isCompress"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetAllSupInfo(out byte[] data, bool isCompress, string endDate)
		{
			return ElementaryHelper.TYGetAllSupInfo(out data, isCompress, endDate);
		}
		/// <summary>
		/// 删除供应商信息如要删除的数据明细中的 商品被其它基础数据引用则不能直接删除 如当前用户使用的供应商就不能被删除
		/// </summary>
		/// <param name="supNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYDeleteSupInfo(string supNo)
		{
			return ElementaryHelper.TYDeleteSupInfo(supNo);
		}
		/// <summary>
		/// 更新供应商信息
		/// </summary>
		/// <param name="supNo"></param>
		/// <param name="editColumns">wms_supNo,wms_mainCompanyNo,wms_supName,wms_mutualizeFlag,wms_memo</param>
		/// <param name="newSupInfo">供应商信息的Json字符串</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYUpdateSupInfo(string supNo, string[] editColumns, W82HLSupInfo newSupInfo)
		{
			return ElementaryHelper.TYUpdateSupInfo(supNo, editColumns, newSupInfo);
		}
		/// <summary>
		/// 获客户信息
		/// </summary>
		/// <param name="data"></param>
		/// <param name="isCompress"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetAllCustInfo(out byte[] data, bool isCompress, string endDate)
		{
			return ElementaryHelper.TYGetAllCustInfo(out data, isCompress, endDate);
		}
		/// <summary>
		/// 删除客户信息 如要删除的数据明细中的 商品被其它基础数据引用则不能直接删除 如当前用户使用的供应商就不能被删除
		/// </summary>
		/// <param name="custNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYDeleteCustInfo(string custNo)
		{
			return ElementaryHelper.TYDeleteCustInfo(custNo);
		}
		/// <summary>
		/// 更新客户信息
		/// </summary>
		/// <param name="custNo"></param>
		/// <param name="editColumns">wms_custNo,wms_branchNo,wms_custName,wms_address,wms_connecter,wms_tel,wms_mobile,wms_email,wms_leavel,wms_rate,wms_deptNo,wms_accountNo,wms_zipCode,wms_deliverType,wms_typeNo,wms_memo</param>
		/// <param name="newCustInfo">客户信息的json字符串</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYUpdateCustInfo(string custNo, string[] editColumns, W82CustInfo newCustInfo)
		{
			return ElementaryHelper.TYUpdateCustInfo(custNo, editColumns, newCustInfo);
		}
		/// <summary>
		/// 获取商品信息
		/// </summary>
		/// <param name="data"></param>
		/// <param name="isCompress"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetAllItemInfo(out byte[] data, bool isCompress, string endDate)
		{
			return ElementaryHelper.TYGetAllItemInfo(out data, isCompress, endDate);
		}
		/// <summary>
		/// 删除商品信息 如要删除的数据明细中的 商品被其它基础数据引用则不能直接删除 如当前用户使用的供应商就不能被删除
		/// </summary>
		/// <param name="itemNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYDeleteItemInfo(string itemNo)
		{
			return ElementaryHelper.TYDeleteItemInfo(itemNo);
		}
		/// <summary>
		/// 更新商品信息
		/// </summary>
		/// <param name="itemNo"></param>
		/// <param name="editColumns">wms_itemNo,wms_itemAlt,wms_branchNo,wms_itemName,wms_simName,wms_itemQPY,wms_classNo,wms_brandNo,wms_supNo,wms_custNo,wms_tranNo,wms_saleType,wms_buyType,wms_validity,wms_barNo,wms_vipBarNo,wms_regPrice,wms_basCost,wms_basPrice,wms_vipPrice,wms_purPrice,wms_minPrice,wms_retPrice,wms_putPrice,wms_miniPrice,wms_minGross,wms_maxGross,wms_stopFlag,wms_washFlag,wms_boutFlag,wms_fixFlag,wms_mutiFlag,wms_retFlag,wms_deaFlag,wms_billFlag,wms_setFlag,wms_weigFlag,wms_weigLen,wms_printLen,wms_dateFlag,wms_posLimitFlag,wms_delFlag,wms_createDate,wms_createTime,wms_createOper,wms_modifyDate,wms_modifyTime,wms_modifyOper,wms_memo,wms_sonClassNo</param>
		/// <param name="newItemInfo">商品信息的Json字符串</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYUpdateItemInfo(string itemNo, string[] editColumns, W82ItemInfo newItemInfo)
		{
			return ElementaryHelper.TYUpdateItemInfo(itemNo, editColumns, newItemInfo);
		}
		/// <summary>
		/// 获取商品可变售价
		/// </summary>
		/// <param name="data"></param>
		/// <param name="isCompress"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetAllItemSpecInfo(out byte[] data, bool isCompress, string endDate)
		{
			return ElementaryHelper.TYGetAllItemSpecInfo(out data, isCompress, endDate);
		}
		/// <summary>
		/// 获取商品库存设置
		/// </summary>
		/// <param name="data"></param>
		/// <param name="isCompress"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetAllItemStockInfo(out byte[] data, bool isCompress, string endDate)
		{
			return ElementaryHelper.TYGetAllItemStockInfo(out data, isCompress, endDate);
		}
		/// <summary>
		/// 获取分类基础信息
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82TYClassInfo TYFakeGetClassInfo()
		{
			return default(W82TYClassInfo);
		}
		/// <summary>
		/// 获取单位基础信息
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82TYUnitInfo TYFakeGetUnitInfo()
		{
			return default(W82TYUnitInfo);
		}
		/// <summary>
		/// 获取品牌基础信息
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82TYBrandInfo TYFakeGetBrandInfo()
		{
			return default(W82TYBrandInfo);
		}
		/// <summary>
		/// 获取供应商基础信息
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82HLSupInfo TYFakeGetSupInfo()
		{
			return default(W82HLSupInfo);
		}
		/// <summary>
		/// 获取客户基础信息
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82CustInfo TYFakeGetCustInfo()
		{
			return default(W82CustInfo);
		}
		/// <summary>
		/// 获取商品基础信息
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82ItemInfo TYFakeGetItemInfo()
		{
			return new W82ItemInfo();
		}
		/// <summary>
		/// 获取商品规格基础信息
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82TYSpecPriceInfo TYFakeGetItemSpecInfo()
		{
			return default(W82TYSpecPriceInfo);
		}
		/// <summary>
		/// 获取商品库存信息
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82BranchStock TYFakeGetItemStockInfo()
		{
			return default(W82BranchStock);
		}
        #endregion
        #endregion
        #region 商家服务

        /// <summary>
        /// 中台商家-找零机销售流水上传
        /// </summary>
        /// <param name="flows"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg UpLoadMerchantSalePayflow(W82ShopsSaleflow[] flows)
		{
			return ItemInOutHelper.UpLoadMerchantSalePayflow(flows);
		}


		#endregion

		#region 销售单查询

		/// <summary>
		/// 获取小票信息
		/// </summary>
		/// <param name="flowNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg GetSaleFlowOfFlowNo(out W82ItemSaleFlow[] saleflows, string flowNo)
		{
			return ItemInOutHelper.GetSaleFlowOfFlowNo(out saleflows, flowNo);
		}

		/// <summary>
		///获取销售单总表信息
		/// </summary>
		/// <param name="data"></param>
		/// <param name="isCompress"></param>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetBaseSaleSheetByOne(out byte[] data, bool isCompress, string startDate, string endDate)
		{
			return ElementaryHelper.GetBaseSaleSheetByOne(out data, isCompress, startDate, endDate);
		}

		/// <summary>
		/// 查询销售单简要信息
		/// </summary>
		/// <param name="data"></param>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetBaseSaleSheetByTwo(out string data, string startDate, string endDate)
		{
			return ElementaryHelper.GetBaseSaleSheetByTwo(out data, startDate, endDate);
		}

		/// <summary>
		/// 查询销售单具体信息
		/// </summary>
		/// <param name="data"></param>
		/// <param name="sheetNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYGetBaseSaleSheetBySheetNo(out string data, string sheetNo)
		{
			return ElementaryHelper.TYGetBaseSaleSheetBySheetNo(out data, sheetNo);
		}

		/// <summary>
		/// 销售单信息查询接口
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82CoSaleSheet TYFakeGetBaseSaleSheet()
		{
			return default(W82CoSaleSheet);
		}

		/// <summary>
		/// 销售单信息插入接口,返回新的单据编号 IN YYYYMMDD serialNo  out sheetNo
		/// </summary>
		/// <param name="sheetInfo"></param>
		/// <param name="sheetNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYInsertBaseSaleSheetInfo(string sheetInfo, ref string sheetNo)
		{
			return ElementaryHelper.InsertBaseSaleSheetInfo(sheetInfo, ref sheetNo);
		}

		/// <summary>
		/// 插入销售单信息 IN YYYYMMDD serialNo  out sheetNo
		/// </summary>
		/// <param name="sheetInfo"></param>
		/// <param name="sheetNo"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg TYInsertBaseSaleSheetByOne(string sheetInfo, ref string sheetNo)
		{
			return ElementaryHelper.TYInsertBaseSaleSheetByOne(sheetInfo, ref sheetNo);
		}
		#endregion

		#region 用户中台接口对接

		/// <summary>
		/// 收银员登录
		/// </summary>
		/// <param name="casherNo"></param>
		/// <param name="cashierPWD"></param>
		/// <param name="token"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public W82RetMsg LJCashierLogin(string casherNo, string cashierPWD, ref string token)
		{
			return SmsService.LJServiceHelper.CashierLogin(casherNo, cashierPWD, ref token);
		}

		/// <summary>
		/// 用户授权注册
		/// </summary>
		/// <param name="token"></param>
		/// <param name="mobile"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public W82RetMsg LJUserRegister(string token, string mobile)
		{
			return SmsService.LJServiceHelper.UserRegister(token, mobile);
		}



		/// <summary>
		/// 获取用户信息
		/// </summary>
		/// <param name="token"></param>
		/// <param name="mobile"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public W82RetMsg LJGerUserInfo(string token, string mobile)
		{
			return SmsService.LJServiceHelper.GerUserInfo(token, mobile);
		}

		/// <summary>
		/// 获取消费短信
		/// </summary>
		/// <param name="token"></param>
		/// <param name="mobile"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public W82RetMsg LJGetCheckID(string token, string mobile)
		{
			return SmsService.LJServiceHelper.GetCheckID(token, mobile);
		}

		/// <summary>
		/// 验证授权消费
		/// </summary>
		/// <param name="token"></param>
		/// <param name="mobile"></param>
		/// <param name="checkID"></param>
		/// <param name="userWriteID"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public W82RetMsg LJCheckID(string token, string mobile, string checkID, string userWriteID)
		{
			return SmsService.LJServiceHelper.CheckID(token, mobile, checkID, userWriteID);
		}

		/// <summary>
		/// 发卡验证
		/// </summary>
		/// <param name="token"></param>
		/// <param name="userID"></param>
		/// <param name="userWriteID"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public W82RetMsg LJCheckDKey(string token, string userID, string userWriteID)
		{
			return SmsService.LJServiceHelper.CheckDKey(token, userID, userWriteID);
		}

		/// <summary>
		/// 提交订单
		/// </summary>
		/// <param name="token"></param>
		/// <param name="mobile"></param>
		/// <param name="checkID"></param>
		/// <param name="key"></param>
		/// <param name="summery"></param>
		/// <param name="items"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public W82RetMsg LJSubmitOrder(string token, string mobile, string checkID, string key, string summery, string items)
		{
			return SmsService.LJServiceHelper.SubmitOrder(token, mobile, checkID, key, summery, items);
		}

        #endregion

        #region 会员及储值卡中台接口

        /// <summary>
        /// 根据卡号或手机号查询客户卡信息
        /// </summary>
        /// <param name="cardIDorMobileNo">卡号或手机号</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82NewRetMsg JCGetVipCardID(string cardIDorMobileNo)
		{
			return JCCardHelper.JCGetVipCardID(cardIDorMobileNo);
		}

		/// <summary>
		/// 会员库存变动
		/// </summary>
		/// <param name="branchNo"></param>
		/// <param name="flowNo"></param>
		/// <param name="jCCardNo"></param>
		/// <param name="itemNo"></param>
		/// <param name="actionType"></param>
		/// <param name="operNumber"></param>
		/// <param name="itemNoChange"></param>
		/// <param name="changeNum"></param>
		/// <param name="changePrice"></param>
		/// <param name="operName"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual W82RetMsg JCCardFlowInsert(string branchNo, string flowNo, string jCCardNo, string itemNo, string actionType,
		int operNumber, string itemNoChange, int changeNum, decimal changePrice, string operName)
        {
			return JCCardHelper.JCCardFlowInsert(branchNo, flowNo, jCCardNo, itemNo, actionType,
		 operNumber, itemNoChange, changeNum, changePrice, operName);
        }
        /// <summary>
        /// 查询流水单
        /// </summary>
        /// <param name="branchNO"></param>
        /// <param name="flowNO"></param>
        /// <returns>返回JSON格式字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public  string  TYGetSaleflowsByOneFlow(string branchNO, string flowNO)
        {
            return ElementaryHelper.TYGetSaleflowsByOneFlow(branchNO, flowNO);
        }

        /// <summary>
        /// 查询流水单
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public W82SaleFlow TYFakeGetSaleflow(string branchNO, string flowNO)
        {
            return default(W82SaleFlow);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<List<string>> SelectDataManage(string sql)
        {
            return Tiger.Utility.SettingHelper.SelectDataManage(sql);
        }

        /// <summary>
        /// 获取储值卡信息(根据卡号查询储值卡信息 “中台 ---> 收银机” )
        /// </summary>
        /// <param name="cardID"></param>
        /// <returns>返回JSON格式字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSaveCardInfoOfJson(string cardID)
        {
            return SaveCardHelper.GetSaveCardInfoOfJson(cardID);
        }

        /// <summary>
        /// 储值卡消费(储值卡消费信息储值卡消费后，需要调用结果确认接口，返回 “中台 ---> 收银机”)
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="cardId"></param>
        /// <param name="payDate"></param>
        /// <param name="voucherNo"></param>
        /// <param name="branchNo"></param>
        /// <param name="payAmt"></param>
        /// <param name="residualAmount"></param>
        /// <param name="pwd"></param>
        /// <param name="isResult"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SaveCardPayAndResult(string accountId, string cardId, string payDate, string voucherNo, string branchNo, decimal payAmt,decimal residualAmount, string pwd,bool isResult)
        {
            return SaveCardHelper.SaveCardPayAndResult(accountId, cardId, payDate, voucherNo, branchNo, payAmt, residualAmount,pwd, isResult);
        }

        /// <summary>
        ///  储值卡充值(充值结果返回 “收银机 ---> 中台” )
        /// </summary>
        /// <param name="operID"></param>
        /// <param name="cardID"></param>
        /// <param name="addAmount"></param>
        /// <param name="realAmount"></param>
        /// <param name="ResidualAmount"></param>
        /// <param name="branchNo"></param>
        /// <param name="isResult"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string SaveCardChargeAndResult(string operID, string cardID, decimal addAmount,decimal realAmount,decimal ResidualAmount, string branchNo,bool isResult)
        {
            return SaveCardHelper.SaveCardCharge(operID, cardID, addAmount,realAmount,ResidualAmount,branchNo, isResult);
        }

        /// <summary>
        /// 获取根据时间查询储值卡信息
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSaveCardInfoBySend(string startDate, string endDate)
        {
            return SaveCardHelper.GetSaveCardInfoBySend(startDate, endDate);
        }
        #endregion
    }
}
