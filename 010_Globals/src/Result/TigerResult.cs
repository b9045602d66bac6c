/*
 * Generic result wrapper sent as a data contract: a success flag, an error key and message, a
 * payload, optional paging totals and an untyped Tag. Constructors cover success with data,
 * outcomes given as a flag with messages, and conversion from a byte-array result. That conversion
 * turns the bytes into T through TigerConver.BytesToData. Total holds the item count, page count
 * and current page.
 */
namespace Globals.Result
{
    using System.Runtime.Serialization;
    [DataContract]
    public class TigerResult<T>
    {
        private T m_data;
        private bool m_result;
        private string m_errKey;
        private string m_errMessage;
        private Total m_total;
        private object m_tag;

        /// <summary>
        /// Leaves Result false and every other member null or default.
        /// </summary>
        public TigerResult()
        {
        }

        /// <summary>
        /// Data stays default(T) and ErrKey null.
        /// </summary>
        public TigerResult(bool result, string errMessage)
        {
            this.Result = result;
            ErrMessage = errMessage;
        }

        public TigerResult(bool result, string errKey, string errMessage)
        {
            this.Result = result;
            ErrKey = errKey;
            ErrMessage = errMessage;
        }

        /// <summary>
        /// Supplying data marks the result successful, even when _data is null.
        /// </summary>
        public TigerResult(T _data)
        {
            this.Result = true;
            Data = _data;
        }

        /// <summary>
        /// Copies the status and error fields whatever the outcome. Data and Total are copied only
        /// when the source succeeded, so a failed source leaves Data at default(T) and Total null.
        /// </summary>
        public TigerResult(TigerResult<byte[]> _data)
        {
            this.Result = _data.Result;
            ErrMessage = _data.ErrMessage;
            ErrKey = _data.ErrKey;
            if (_data.Result)
            {
                // A null byte payload skips conversion and leaves Data as default(T). Total below
                // is still copied because it sits outside this check.
                if (_data.Data != null)
                    //convert to data
                    Data = TigerConver.BytesToData<T>(_data.Data);
                //page
                this.Total = _data.Total;

            }
        }
        [DataMember]
        public T Data
        {
            get { return m_data; }
            set { m_data = value; }
        }
        [DataMember]
        public bool Result
        {
            get { return m_result; }
            set { m_result = value; }
        }
        [DataMember]
        public string ErrKey
        {
            get { return m_errKey; }
            set { m_errKey = value; }
        }
        [DataMember]
        public string ErrMessage
        {
            get { return m_errMessage; }
            set { m_errMessage = value; }
        }

        [DataMember]
        public Total Total
        {
            get { return m_total; }
            set { m_total = value; }
        }

        [DataMember]
        public object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }
    }

    [DataContract]
    public class Total
    {
        private int m_totalCount;
        private int m_totalPage;
        private int m_page;

        [DataMember]
        public int TotalCount
        {
            get { return m_totalCount; }
            set { m_totalCount = value; }
        }
        [DataMember]
        public int TotalPage
        {
            get { return m_totalPage; }
            set { m_totalPage = value; }
        }
        [DataMember]
        public int Page
        {
            get { return m_page; }
            set { m_page = value; }
        }

        /// <summary>
        /// Values are stored as given. Nothing ties TotalPage or Page to TotalCount.
        /// </summary>
        public Total(int TotalCount_, int TotalPage_,int Page_)
        {
            TotalCount = TotalCount_;
            TotalPage = TotalPage_;
            Page = Page_;
        }
    }
}
