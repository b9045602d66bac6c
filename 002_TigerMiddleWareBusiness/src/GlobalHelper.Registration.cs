using System;
using System.Linq;
using Tiger.Global;
using Tiger.MiddleWare.Models;
using Tiger.Utility;

using TigerData;
using Tiger.Utility.Product;

namespace Tiger.MiddleWare.Business
{
    /// <summary>
    /// 公共类函数
    /// </summary>
    public partial class GlobalHelper
    {
        /// <summary>
        /// 加载时间验证信息
        /// </summary>
        public SoftDelayInfo CheckSoftDelayInfo(string encryptedData)
        {
            // A null or empty input yields null, the same result as any record that fails
            // validation.
            if (string.IsNullOrEmpty(encryptedData))
                return null;

            // Decompression is outside the try, so its exceptions reach the caller; only the
            // indexing and parsing below fall back to null.
            string[] sArray = GZipCompress.Decompress(encryptedData).Split(',');
            SoftDelayInfo delayInfo = new SoftDelayInfo();

            try
            {
                delayInfo.SoftApplyTime = sArray[0].Trim();

                delayInfo.ProjectName = sArray[1].Trim();

                // The timeout is fixed here and not read from the record; field 2 is not read at
                // all.
                delayInfo.TimeOut = 1000;

                DateTime netTime = new DateTime(2000, 1, 1);
                // If parsing fails, TryParse sets netTime to DateTime.MinValue, so the check below
                // returns null.
                DateTime.TryParse(sArray[3], out netTime);

                // The date is accepted only from today to today plus 30 days, inclusive. For
                // example, with today 1 March, 31 March passes and 1 April fails.
                if (netTime < DateTime.Now.Date)
                    return null;

                DateTime localTime = DateTime.Now.Date;
                if (localTime.AddDays(30) < netTime)
                    return null;

                delayInfo.DelayTime = netTime;

                return delayInfo;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 检查软件授权
        /// </summary>
        public CheckRegistionResult1 CheckSoftRegistion(MiddleWareArgs args)
        {
            // The same procedure runs twice: ExecuteScalar gives the first column of the first
            // row, and ExecuteDataSet gives the full result. Both are passed to
            // CheckResult.CheckRegistion.
            string sUserName = (string)GetDBHelper().ExecuteScalar(
                BuildTigerProcedureCommand(args, "Sp_GetSoftVersion"));
            var result = GetDBHelper().ExecuteDataSet(BuildTigerProcedureCommand(args, "Sp_GetSoftVersion"));

           return CheckResult.CheckRegistion(result, sUserName);
        }

        /// <summary>
        /// 检查序列号的有效性
        /// </summary>
        /// <param name="serialNo">序列号</param>
        /// <param name="rigeterNo">注册号</param>
        /// <param name="msg">消息</param>
        /// <returns>检查结果</returns>
        public bool CheckSerailRegister(string serialNo, string rigeterNo, ref Message msg)
        {
            bool isOK = true;
            try
            {
                long validNo = 0;
                // The last five characters are a marker followed by a four-character code. A
                // serial shorter than five characters throws here, and the catch turns that into a
                // failure.
                string lRegNo = serialNo.Substring(serialNo.Length - 5, 5);
                if (!lRegNo.StartsWith("SERIAL_PREFIX"))
                {
                    msg.Text = "序列号无效,请重新确认后输入!";
                    return false;
                }

                // Drops the marker and removes the whole suffix from serialNo, so every index used
                // below is taken from the serial's body.
                lRegNo = lRegNo.Substring(1, 4);
                serialNo = serialNo.Substring(0, serialNo.Length - 5);

                // Each code character i contributes its value times 100^(i+1). A letter counts as
                // char minus 'A' plus 10, and a digit counts as itself. For example, "1A2B" gives
                // 100 + 100000 + 2000000 + 1100000000 = 1102100100. A non-digit below 'A' makes
                // int.Parse throw.
                for (int i = 0; i < 4; i++)
                {
                    if (lRegNo[i] >= 'A')
                    {
                        validNo = validNo + (long)((lRegNo[i] - 'A' + 10) * Math.Pow(100, i + 1));
                    }
                    else
                    {
                        validNo = validNo + (long)(int.Parse(lRegNo.Substring(i, 1)) * Math.Pow(100, i + 1));
                    }
                }

                // Three digits are recovered from the registration number: the character five from
                // the end, and the characters at index 3 and 7 shifted down by 2 and 6, mod 10.
                // For example, '4', '1' and '8' give rigID "492".
                int regThird = int.Parse(rigeterNo.Substring(3, 1)) - 2;
                int regSeventh = int.Parse(rigeterNo.Substring(7, 1)) - 6;
                string rigID = rigeterNo.Substring(rigeterNo.Length - 5, 1) +
                               (regThird < 0 ? regThird + 10 : regThird) +
                               (regSeventh < 0 ? regSeventh + 10 : regSeventh);
                uint regCode = Convert.ToUInt32(rigID);

                string codeText = regCode.ToString().PadLeft(3, '0');
                string firstDigit = codeText.Substring(0, 1);
                // Adding 2 and 6 back undoes those shifts. With "492", secondDigit is "1" and
                // thirdDigit is "8", the original characters at index 3 and 7. This is why they
                // sit at index 3 and 7 of temp.
                string secondDigit = ((int.Parse(codeText.Substring(1, 1)) + 2) % 10).ToString();
                string thirdDigit = ((int.Parse(codeText.Substring(2, 1)) + 6) % 10).ToString();

                // The string is concatenated before conversion: serial characters 1 and 2 followed
                // by regCode, so "12" and 492 become 12492.
                uint serialMd = Convert.ToUInt32(serialNo.Substring(1, 2) + regCode);
                long serialBasey = int.Parse(serialNo.Substring(3, 4)) + serialMd;
                // The tail is read from index 8 and is at most four characters long. A body
                // shorter than 9 characters throws and fails the check.
                long serialEnd = int.Parse(serialNo.Substring(8, serialNo.Length > 12 ? 4 : serialNo.Length - 8)) + serialMd;

                // The value is (basey + end + 5) squared, plus 333, plus the suffix value. It is
                // zero-padded to 11 digits and reversed, so its lowest digit comes first.
                long curValidSerial = (serialBasey + serialEnd + 5) * (serialBasey + serialEnd + 5) + 333 + validNo;
                string sTemp = new string(curValidSerial.ToString().PadLeft(11, '0').Reverse().ToArray());
                // These are serial characters 5, 7 and 9, taken in reverse order, so 9 comes
                // first.
                string serialPart = new string((serialNo.Substring(5, 1) + serialNo.Substring(7, 1) + serialNo.Substring(9, 1)).Reverse().ToArray());

                // Layout: three serial characters, secondDigit, three reversed digits, thirdDigit,
                // the remaining reversed digits, then optionally firstDigit.
                string temp = serialPart + secondDigit + sTemp.Substring(0, 3) + thirdDigit + sTemp.Substring(3);
                if (firstDigit != "SKIP_DIGIT")
                {
                    temp = temp + firstDigit;
                }
                // The four-character code closes the expected number, so the registration number
                // must end with the same code as the serial.
                temp = temp + lRegNo;

                // The comparison is ordinal and case-sensitive, with no trimming.
                if (false == string.Equals(temp, rigeterNo))
                {
                    msg.Text = "序列号无效,请重新确认后输入!";
                    isOK = false;
                }

            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown to the caller
                // through msg.
                msg.Text = "计算校验码时发生错误." + ex.ToString();
                isOK = false;
            }

            return isOK;
        }
        /// <summary>
        /// Uses the entire serial as the body. There is no suffix check and no suffix value, and no
        /// code is appended to the expected string, so every other index and step matches the
        /// overload above.
        /// </summary>
        public bool CheckSerailRegisterBySelfPos(string serialNo, string rigeterNo, ref Message msg)
        {
            bool isOK = true;
            try
            {
                var lRegNo = serialNo;
                int regThird = int.Parse(rigeterNo.Substring(3, 1)) - 2;
                int regSeventh = int.Parse(rigeterNo.Substring(7, 1)) - 6;
                string rigID = rigeterNo.Substring(rigeterNo.Length - 5, 1) +
                               (regThird < 0 ? regThird + 10 : regThird) +
                               (regSeventh < 0 ? regSeventh + 10 : regSeventh);
                uint regCode = Convert.ToUInt32(rigID);

                string codeText = regCode.ToString().PadLeft(3, '0');
                string firstDigit = codeText.Substring(0, 1);
                string secondDigit = ((int.Parse(codeText.Substring(1, 1)) + 2) % 10).ToString();
                string thirdDigit = ((int.Parse(codeText.Substring(2, 1)) + 6) % 10).ToString();

                uint serialMd = Convert.ToUInt32(lRegNo.Substring(1, 2) + regCode);
                long serialBasey = int.Parse(lRegNo.Substring(3, 4)) + serialMd;
                long serialEnd = int.Parse(lRegNo.Substring(8, lRegNo.Length > 12 ? 4 : lRegNo.Length - 8)) + serialMd;

                long curValidSerial = (serialBasey + serialEnd + 5) * (serialBasey + serialEnd + 5) + 333;
                string sTemp = new string(curValidSerial.ToString().PadLeft(11, '0').Reverse().ToArray());
                string serialPart = new string((lRegNo.Substring(5, 1) + lRegNo.Substring(7, 1) + lRegNo.Substring(9, 1)).Reverse().ToArray());

                string temp = serialPart + secondDigit + sTemp.Substring(0, 3) + thirdDigit + sTemp.Substring(3);
                if (firstDigit != "SKIP_DIGIT")
                {
                    temp = temp + firstDigit;
                }

                if (false == string.Equals(temp, rigeterNo))
                {
                    msg.Text = "序列号无效,请重新确认后输入!";
                    isOK = false;
                }

            }
            catch (Exception ex)
            {
                msg.Text = "计算校验码时发生错误." + ex.ToString();
                isOK = false;
            }

            return isOK;
        }
        /// <summary>
        /// Same derivation as the Message overload, but failures go to the database error log, and
        /// the recovered registration code is passed out through num.
        /// </summary>
        public bool CheckSerailRegister(string serialNo, string rigeterNo, ref int num)
        {
            long validNo = 0;
            try
            {
                string lRegNo = serialNo.Substring(serialNo.Length - 5, 5);
                if (!lRegNo.StartsWith("SERIAL_PREFIX"))
                {
                    WriterErrorLogToDataBase("CheckSerailRegister", "序列号无效,请重新确认后输入!");
                    return false;
                }

                lRegNo = lRegNo.Substring(1, 4);
                serialNo = serialNo.Substring(0, serialNo.Length - 5);

                for (int i = 0; i < 4; i++)
                {
                    if (lRegNo[i] >= 'A')
                    {
                        validNo = validNo + (long)((lRegNo[i] - 'A' + 10) * Math.Pow(100, i + 1));
                    }
                    else
                    {
                        validNo = validNo + (long)(int.Parse(lRegNo.Substring(i, 1)) * Math.Pow(100, i + 1));
                    }
                }

                int regThird = int.Parse(rigeterNo.Substring(3, 1)) - 2;
                int regSeventh = int.Parse(rigeterNo.Substring(7, 1)) - 6;
                string rigID = rigeterNo.Substring(rigeterNo.Length - 5, 1) +
                               (regThird < 0 ? regThird + 10 : regThird) +
                               (regSeventh < 0 ? regSeventh + 10 : regSeventh);
                int regCode = int.Parse(rigID);
                num = regCode;

                string codeText = regCode.ToString().PadLeft(3, '0');
                string firstDigit = codeText.Substring(0, 1);
                string secondDigit = ((int.Parse(codeText.Substring(1, 1)) + 2) % 10).ToString();
                string thirdDigit = ((int.Parse(codeText.Substring(2, 1)) + 6) % 10).ToString();

                // int.Parse is used here instead of UInt32, so a concatenation above int.MaxValue
                // throws. The catch logs that and returns false.
                int serialMd = int.Parse(serialNo.Substring(1, 2) + regCode);
                long serialBasey = int.Parse(serialNo.Substring(3, 4)) + serialMd;
                long serialEnd = int.Parse(serialNo.Substring(8, serialNo.Length > 12 ? 4 : serialNo.Length - 8)) + serialMd;

                var serialId = (serialBasey + serialEnd + 5) * (serialBasey + serialEnd + 5);

                long curValidSerial = serialId + 333 + validNo;
                string sTemp = new string(curValidSerial.ToString().PadLeft(11, '0').Reverse().ToArray());
                string serialPart = new string((serialNo.Substring(5, 1) + serialNo.Substring(7, 1) + serialNo.Substring(9, 1)).Reverse().ToArray());

                string temp = serialPart + secondDigit + sTemp.Substring(0, 3) + thirdDigit + sTemp.Substring(3);
                if (firstDigit != "SKIP_DIGIT")
                {
                    temp = temp + firstDigit;
                }
                temp = temp + lRegNo;

                if (string.Equals(temp, rigeterNo))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception errMsg)
            {
                // Exceptions are logged and then treated as an invalid serial, so callers cannot
                // tell a malformed input from a wrong number.
                WriterErrorLogToDataBase("GlobalHelper.CheckSerailRegister", "计算校验码时发生错误." + errMsg);
                return false;
            }
        }
    }
}
