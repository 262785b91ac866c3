/*
 * Builds and checks a licence-style machine code for the PC it runs on. GetMNumWithNoRandom hashes
 * the C: volume serial together with a chosen network adapter MAC. GetMNum keeps 24 characters of
 * that hash and appends 6 tick digits. GetRNum turns a 24-character code into a registration
 * string with a fixed per-character shift. SameMachineCode compares codes with the tick suffix
 * removed. The EnText/DeText helpers hex-encode a padded day count encrypted through one shared
 * SecurityCode instance. Some methods also fill public static fields and the MAC list as side
 * effects that later calls rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
namespace DalsaVo
{
    public class PCSystem
    {
        private static bool CheckMachineCodeValidity(string strMCode)
        {
            //判断字符串合法性
            bool flag = false;
            // Only exact 24-character codes made of uppercase A–Z or digits 0–9 pass, which is the
            // alphabet GetRNum(string) can index into intCode.
            if (strMCode.Length != 24)
            {
                return flag;
            } 
            for (int i = 0; i < 24; i++)
            {
                if ((strMCode[i] < 65 || strMCode[i] > 90) && (strMCode[i] < 48 || strMCode[i] > 57))
                {
                    return flag;
                }
            }
            return true;
        }
        public static string GetCpu()
        {
            // Only the first processor instance is read; with no instances the method returns
            // null.
            ManagementObjectCollection mos = new ManagementClass("Win32_Processor").GetInstances();
            foreach (ManagementObject mo in mos)
            {
                return mo.Properties["ProcessorId"].Value.ToString();
            }
            return null;            
        }
        public static string GetDiskVolumeSerialNumber()
        {
            ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"c:\"");
            disk.Get();
            // Also caches the serial in machine1 as a side effect of every call.
            machine1=disk.GetPropertyValue("VolumeSerialNumber").ToString();
            return machine1;
        }
        /// <summary>
        /// Yields, for each MAC collected by GetMacAddress, the first 24 characters of MD5(volume
        /// serial + MAC); the list is empty unless GetMacAddress has run first.
        /// </summary>
        private static List<string> getAllMac()
        {
            List<string> list = new List<string>();
            foreach(var thisMac in macList)
            {
                string md5str=EncodeAndDecode.createMD5(GetDiskVolumeSerialNumber() + thisMac);
                list.Add(md5str.Substring(0, 24));
            }
            return list;
        }
        private static List<string> macList=new List<string>();
        public static string machine1 = "";
        public static string machine2 = "";
        public static string machine3 = "";
        public static string GetMacAddress()
        {   
            try
            {
                //获取网卡硬件地址   
                string mac = string.Empty;
                // Cleared on every call so the list reflects only the adapters currently present.
                macList.Clear();
                NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface adapter in adapters)
                {
                    string thismac = adapter.GetPhysicalAddress().ToString();
                    // A 12-character physical address is reformatted as six dash-separated pairs,
                    // e.g. 001A2B3C4D5E becomes 00-1A-2B-3C-4D-5E, the form hashed into machine
                    // codes.
                    if (!string.IsNullOrWhiteSpace(thismac) && thismac.Length == 12)
                    {
                        thismac = string.Format("{0}-{1}-{2}-{3}-{4}-{5}", thismac.Substring(0, 2), thismac.Substring(2, 2), thismac.Substring(4, 2),
                            thismac.Substring(6, 2), thismac.Substring(8, 2), thismac.Substring(10, 2));
                        if (!macList.Contains(thismac))
                        {
                            macList.Add(thismac);
                            Logger.Debug(thismac);
                        }
                        // Later adapters overwrite earlier ones, so the last adapter that is Up
                        // wins.
                        if (adapter.OperationalStatus == OperationalStatus.Up)
                            mac = thismac;
                    }
                }
                // If no adapter is Up, the first collected MAC is used so the code stays stable
                // offline.
                if (string.IsNullOrWhiteSpace(mac) && macList.Count > 0)
                {
                    mac = macList[0];
                }
                machine2 =  mac;
                return mac;
            }
            catch
            {
                // Any failure yields an empty MAC, which makes the hash depend on the volume
                // serial alone.
                return "";
            }
        }
        public static string GetMNum()
        {
            string ticks = DateTime.Now.Ticks.ToString();
            string mmNum = GetMNumWithNoRandom();
            // Result is 30 characters: 24 hash characters plus the last tikeLength (6) digits of
            // DateTime.Now.Ticks, so each call differs only in that suffix.
            return  mmNum.Substring(0, 24) + ticks.Substring(ticks.Length - tikeLength);
        }
        public static string GetMNumWithNoRandom()
        {
            string stringMac = GetDiskVolumeSerialNumber() + GetMacAddress();
            return EncodeAndDecode.createMD5(stringMac);
        }
        /// <summary>
        /// Both codes must be non-blank, equal in length, and longer than the 6-character suffix.
        /// Their prefixes without the suffix must either match exactly or both appear among the
        /// per-adapter hashes from getAllMac, so a code made with a different adapter still counts.
        /// </summary>
        public static bool SameMachineCode(string registerCode, string machineCode)
        {
            List<string> list = getAllMac();
            if (!string.IsNullOrWhiteSpace(registerCode) && !string.IsNullOrWhiteSpace(machineCode) &&
                registerCode.Length == machineCode.Length && registerCode.Length > tikeLength)
            {
                if (machineCode.Substring(0, machineCode.Length - tikeLength).Equals(registerCode.Substring(0, registerCode.Length - tikeLength)))
                {
                    return true;
                } 
                else if (list.Contains(machineCode.Substring(0, machineCode.Length - tikeLength)) && list.Contains(registerCode.Substring(0, registerCode.Length - tikeLength)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            else
            {
                return false;
            }
        }
        public static string GetRNum()
        {
            SetIntCode();
            int i = 0;
            string mNum = GetMNum();
            // Index 0 of CharCode and intNumber is never used; slots 1..24 take the first 24
            // characters of the machine code, so the tick suffix does not affect the result.
            for (i = 1; i < CharCode.Length; i++)
            {
                CharCode[i] = Convert.ToChar(mNum.Substring(i - 1, 1));
            }
            for (i = 1; i < intNumber.Length; i++)
            {
                // Each character code is shifted by intCode[c], a value 0–8; the character must be
                // below 127 to stay inside intCode.
                intNumber[i] = intCode[Convert.ToInt32(CharCode[i])] + Convert.ToInt32(CharCode[i]);
            } 
            string jk = "";
            for (i = 1; i < intNumber.Length; i++)
            {
                if (intNumber[i] >= 48 && intNumber[i] <= 57)//0-9
                {
                    jk += Convert.ToChar(intNumber[i]).ToString();
                }
                else if (intNumber[i] >= 65 && intNumber[i] <= 90)//A-Z
                {
                    jk += Convert.ToChar(intNumber[i]).ToString();
                }
                else if (intNumber[i] >= 97 && intNumber[i] <= 122)//a-z
                {
                    jk += Convert.ToChar(intNumber[i]).ToString();
                }
                else if (intNumber[i] > 122)
                {
                    // Values above 'z' drop by 10, and gaps between the ranges drop by 9. For '9'
                    // (57), intCode[57] is 3306 % 9 = 3, giving 60; that falls in a gap, so 60 − 9
                    // = 51, which is '3'.
                    jk += Convert.ToChar(intNumber[i] - 10).ToString();
                }
                else
                {
                    jk += Convert.ToChar(intNumber[i] - 9).ToString();
                }
                
            }
            return jk;
        }
        public static string GetRNum(string strMCode)
        {
            //判断字符串合法性
            if (!CheckMachineCodeValidity(strMCode))
            {
                return "";
            }

            SetIntCode();
            int i = 0;
            string mNum = strMCode;
            for (i = 1; i < CharCode.Length; i++)
            {
                CharCode[i] = Convert.ToChar(mNum.Substring(i - 1, 1));
            }

            for (i = 1; i < intNumber.Length; i++)
            {
                intNumber[i] = intCode[Convert.ToInt32(CharCode[i])] + Convert.ToInt32(CharCode[i]);
            }

            string jk = "";
            for (i = 1; i < intNumber.Length; i++)
            {
                if (intNumber[i] >= 48 && intNumber[i] <= 57)//0-9
                {
                    jk += Convert.ToChar(intNumber[i]).ToString();
                }
                else if (intNumber[i] >= 65 && intNumber[i] <= 90)//A-Z
                {
                    jk += Convert.ToChar(intNumber[i]).ToString();
                }
                else if (intNumber[i] >= 97 && intNumber[i] <= 122)//a-z
                {
                    jk += Convert.ToChar(intNumber[i]).ToString();
                }
                else if (intNumber[i] > 122)
                {
                    jk += Convert.ToChar(intNumber[i] - 10).ToString();
                }
                else
                {
                    jk += Convert.ToChar(intNumber[i] - 9).ToString();
                }
            }
            return jk;
        }

        
        #region Can not change
        /// <summary>
        /// Values are (i² + i) mod 9. For example i = 48 ('0') gives 2352 % 9 = 3, so '0' maps to
        /// 51, which is '3'.
        /// </summary>
        private static void SetIntCode()       //初始化数组值
        {
            for (int i = 0; i < intCode.Length; i++)
            {
                intCode[i] = ((i * i) + i) % 9;
            }
        }
        private static char[] CharCode = new char[25];
        private static int[] intCode = new int[127];
        private static int[] intNumber = new int[25];
        /// <summary>
        /// Length of the tick suffix stripped by SameMachineCode and appended by GetMNum; both must
        /// agree.
        /// </summary>
        private static int tikeLength = 6;
        #endregion
        /// <summary>
        /// Shared instance whose key and salt are reassigned on every encrypt and decrypt call
        /// before use.
        /// </summary>
        private static SecurityCode ens = new SecurityCode();
        //加密日期
        public static string EnText(string key,string salt,int days){
            // Days are zero-padded to four digits before encryption, e.g. 30 becomes "0030".
            string stringDays = days.ToString().PadLeft(4,'0');
            return transform(stringDays, salt, key);
        }
        public static string EnTextString(string key,string salt,string days)
        {
            return transform(days.ToString().PadLeft(4, '0'), salt, key);
        }
        private static string EnText(string Text, string salt, string key)
        {
            StringBuilder eText = new StringBuilder();
            byte[] bText = Encoding.UTF8.GetBytes(Text);
            ens.SecretKey = key;
            // Salt is left-padded with '0' to 16 characters, and decryption pads it the same way.
            ens.Salt = salt.PadLeft(16, '0');
            byte[] eByte = ens.Encrypt(bText, 0, bText.Length);
            foreach (byte b in eByte)
            {
                // Each encrypted byte becomes two uppercase hex digits, so output length is twice
                // the ciphertext length.
                eText.Append(b.ToString("X").PadLeft(2, '0'));
            }
            return eText.ToString();
        }
        public static string DeTextToString(string Text, string salt, string sKey)
        {
            ens.SecretKey = sKey;
            try
            {
                // Input is read as hex pairs; an odd trailing character is ignored. Any parse or
                // decrypt failure falls through to an empty string.
                byte[] eText = new byte[Text.Length / 2];
                for (int i = 0; i < (Text.Length / 2); i++)
                {
                    int value = Convert.ToInt32(Text.Substring((i * 2), 2), 16);
                    eText[i] = (byte)value;
                }
                ens.SecretKey = sKey;
                ens.Salt = salt.PadLeft(16, '0');
                return Encoding.UTF8.GetString(ens.Decrypt(eText, 0, eText.Length));
            }
            catch
            {
            }
            return string.Empty;
        }
        public static int DeText(string Text, string salt, string sKey)
        {
            int ret = 0;
            ens.SecretKey = sKey;
            try
            {
                byte[] eText = new byte[Text.Length / 2];
                for (int i = 0; i < (Text.Length / 2); i++)
                {
                    int value = Convert.ToInt32(Text.Substring((i * 2), 2), 16);
                    eText[i] = (byte)value;
                }
                ens.SecretKey = sKey;
                ens.Salt = salt.PadLeft(16, '0');
                // The decrypted text must parse as an integer, such as "0030" giving 30; any
                // failure returns -1.
                ret = int.Parse(Encoding.UTF8.GetString(ens.Decrypt(eText, 0, eText.Length)));
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }

        private static string transform(string input, string salt, string key)
        {
            string output = string.Empty;
            // Blank input and encryption exceptions both produce an empty string instead of
            // throwing.
            if (string.IsNullOrWhiteSpace(input))
            {
                return output;
            }
            
            try
            {
                return EnText(input, salt, key);
            }
            catch
            {
                return output;
            }
        }
        /// <summary>
        /// 获取本机局域网IP.
        /// </summary>
        /// <returns></returns>
        public static string GetLocalIPv4()
        {
            string output = GetLocalIPv4(NetworkInterfaceType.Ethernet);
            if (string.IsNullOrWhiteSpace(output)) // no wired Ethernet available 
            {
                output = GetLocalIPv4(NetworkInterfaceType.Wireless80211);
                if (string.IsNullOrWhiteSpace(output)) return "127.0.0.1";
            }
            return output;
        }
        /// <summary>
        /// Gets the local I pv4.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>System.String.</returns>
        private static string GetLocalIPv4(NetworkInterfaceType type)
        {
            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Returns the first IPv4 unicast address on the first interface that is Up and
                // matches the type, or an empty string if there is none.
                if (item.NetworkInterfaceType == type && item.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (UnicastIPAddressInformation ip in item.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            return ip.Address.ToString();
                        }
                    }
                }
            }
            return string.Empty;
        }
    }
}
