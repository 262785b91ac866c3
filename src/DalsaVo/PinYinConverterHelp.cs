using Microsoft.International.Converters.PinYinConverter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalsaVo
{
    /// <summary>
    /// Builds every possible full pinyin spelling and initials string for a piece of text, so a
    /// lookup code can match any reading of a polyphonic character.
    /// </summary>
    public  class PinYinConverterHelp
    {
        /// <summary>
        /// 函数功能：取得指定汉字(或全角字符)的全拼及首字母组合
        /// </summary>
        /// <param name="str">汉字(或全角字符)</param>
        public static PingYinModel GetTotalPingYin(string str)
        {
            // A null str throws here. An empty string yields a model with two empty lists.
            char[] array = str.ToCharArray();

            var pingyindic = new Dictionary<int, List<string>>();

            for (int i = 0; i < array.Length; i++)
            {
                var pyList = new List<string>();
                char c = array[i];
                if (ChineseChar.IsValidChar(c))
                {

                    ChineseChar cc = new ChineseChar(c);
                    // Only readings with text are kept, so every entry has at least one letter for
                    // Substring(0, 1) later.
                    pyList = cc.Pinyins.Where(p => !string.IsNullOrWhiteSpace(p)).ToList();
                }
                else
                {
                    // Characters without pinyin, such as digits or Latin letters, stand for
                    // themselves.
                    pyList.Add(c.ToString());
                }

                // Whitespace characters end up with no entries and are skipped entirely.
                pyList = pyList.Where(p => !string.IsNullOrWhiteSpace(p)).Distinct().ToList();

                if (pyList.Any())
                {
                    pingyindic[i] = pyList;
                }
            }

            var pingYinModel = new PingYinModel();

            // Cartesian product over characters: readings of 2, 1 and 3 give 2*1*3 = 6 full
            // spellings. Long polyphonic text grows quickly.
            foreach (var pair in pingyindic)
            {
                var pyList = pair.Value;
                // An empty list here only means this is the first character kept, so it seeds both
                // lists.
                if (pingYinModel.TotalPingYin.Count <= 0)
                {
                    pingYinModel.TotalPingYin = pyList;
                    pingYinModel.FirstPingYin = pyList.ConvertAll(p => p.Substring(0, 1)).Distinct().ToList();
                }
                else
                {
                    var temp = new List<string>();

                    foreach (var totalPingYin in pingYinModel.TotalPingYin)
                    {
                        temp.AddRange(pyList.Select(item => totalPingYin + item));
                    }

                    // Duplicate combinations are removed at each step, so initials shared by
                    // different readings are listed once.
                    temp = temp.Distinct().ToList();

                    pingYinModel.TotalPingYin = temp;

                    var tempFirst = new List<string>();
                    foreach (var firstPingYin in pingYinModel.FirstPingYin)
                    {
                        tempFirst.AddRange(pyList.Select(item => firstPingYin + item.Substring(0, 1)));
                    }
                    tempFirst= tempFirst.Distinct().ToList();

                    pingYinModel.FirstPingYin = tempFirst;
                }
            }

            return pingYinModel;
        } 
    }

    public class PingYinModel
    {
        public PingYinModel()
        {
            TotalPingYin = new List<string>();
            FirstPingYin = new List<string>();
        }

        public List<string> TotalPingYin { get; set; }

        public List<string> FirstPingYin { get; set; }
    }
}
