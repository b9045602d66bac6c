using System;
using Tiger.Global;
using Tiger.Utility;
using System.Text;


namespace Tiger.MiddleWare.Business
{
    [Serializable]
    public class Message
    {
        private System.Text.StringBuilder _message;

        public Message()
        {
            _message = new StringBuilder();
        }

        /// <summary>
        /// Setting Text is the same as Append: it replaces the held text.
        /// </summary>
        public string Text
        {
            set { Append(value); }
        }

        public void Append(string value)
        {
            // Clearing first makes each call replace the held text.
            _message.Remove(0, _message.Length);
            _message.Append(value);
        }

        /// <summary>
        /// Hides, not overrides: calls via object use Object.ToString.
        /// </summary>
        public new string ToString()
        {

            return _message.ToString();
        } 
    }


}
