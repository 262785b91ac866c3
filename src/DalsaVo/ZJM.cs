namespace DalsaVo
{
    public class ZJM
    {

        /// <summary>
        /// 将汉字转换为拼音首字母
        /// </summary>
        public static string HZToPYSimple(string chineseStr)
        {
            var pingYins = PinYinConverterHelp.GetTotalPingYin(chineseStr);

            if (pingYins != null && pingYins.FirstPingYin.Count > 0)
            {
                return pingYins.FirstPingYin[0];
            }

            return chineseStr;
        }


    }
}
