using System;
using System.Collections.Generic;
using DalsaVo.Text;

namespace DalsaVo
{
    /// <summary>
    /// 处理isbn的类
    /// </summary>
    public class ISBNHandler
    {
        /// <summary>
        /// ISBN 10转换成EAN13条码
        /// </summary>
        /// <param name="isbnSoure"></param>
        /// <returns></returns>
        public static string ISBN2EAN13(string isbnSoure)
        {
            if (!String.IsNullOrWhiteSpace(isbnSoure))
            {
                string isbn10 = isbnSoure.Replace("-", "");
                // Input containing other characters is returned unchanged, hyphens included; an
                // ISBN-10 check digit may be X, as it is recomputed below.
                if (!(isbn10.Length == 10 ? isbn10.Remove(9) : isbn10).checkNumericOnly()) return isbnSoure;
                if (isbn10.Length == 13)
                {
                    // A 13-digit value is returned without its check digit being verified.
                    return isbn10;
                }
                else if (isbn10.Length == 10)
                {
                    // The ISBN-10 check digit lands at index 12 and is replaced below.
                    isbn10 = "978" + isbn10;

                    int m = 0;
                    // Weights alternate 1, 3, 1, 3 over the first 12 digits. For example,
                    // 0-306-40615-2 gives a sum of 93 and a check digit of 10-3=7, producing
                    // 9780306406157.
                    for (int i = 0; i < 12; i++)
                    {
                        if (i % 2 == 0)
                        {
                            m += int.Parse(isbn10[i].ToString());
                        }
                        else
                            m += 3 * int.Parse(isbn10[i].ToString());
                    }
                    m = m % 10;
                    m = 10 - m;
                    // A sum that is a multiple of 10 gives 10 here, which becomes 0.
                    if (m == 10) m = 0;
                    isbn10 = isbn10.Remove(12);
                    isbn10 += m;
                    return isbn10;
                }
            }
            // Blank input and input of any other length are returned unchanged.
            return isbnSoure;
        }

    }
}
