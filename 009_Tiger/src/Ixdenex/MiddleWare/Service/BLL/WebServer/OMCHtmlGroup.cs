/*
 * Plain data holder that pairs a SelfPosType value with an HTML name string, each property reading
 * and writing its backing field.
 */
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.BLL.WebServer
{
	public class OMCHtmlGroup
	{
		private SelfPosType selfPosType;

		private string htmlName;

		public SelfPosType SelfPosType
		{
			get
			{
				return selfPosType;
			}
			set
			{
				selfPosType = value;
			}
		}

		public string HtmlName
		{
			get
			{
				return htmlName;
			}
			set
			{
				htmlName = value;
			}
		}
	}
}
