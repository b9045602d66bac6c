using System;
using System.Collections.Generic;

namespace Tiger.App.Service.Models
{
    public class VerifysignEntity
    {
        public string LastUpdateDateTime { get; set; }

        public List<string> Machinerys { get; set; }

        public List<OcsInfo> OcsInfos { get; set; }
    }
}
