/*
 * Reads the [Description] attribute of enum members by reflection. GetName maps a single value to
 * its description. GetValue checks every name of an enum type for a matching description, and
 * GetEnumList pairs each value with its description for display lists. GetName returns "" whenever
 * the lookup fails, and the other two methods build on that result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace DalsaVo
{
    /// <summary>
    /// 枚举成员类
    /// </summary>
    public class EnumerationMember
    {
        /// <summary>
        /// 值
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// 描述值
        /// </summary>
        public string Description { get; set; }
    }

    /// <summary>
    /// 获取枚举类型的描述值工具类
    /// </summary>
    public class EnumToString
    {
        /// <summary>
        /// 获取枚举类型的描述值
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string GetName(Enum obj)
        {
            string retVal = "";
            try
            {
                //枚举类型里的所有值都是唯一的,这点很重要
                string enumValue = obj.ToString();
                Type objType = obj.GetType();
                // A value with no named member, such as a cast integer or combined flags, makes
                // ToString return digits or a comma list. GetField then returns null, and the
                // resulting exception lands in the catch, which returns "".
                FieldInfo fieldInf = objType.GetField(enumValue);

                //返回枚举的描述值
                DescriptionAttribute[] descriptions = (DescriptionAttribute[])fieldInf.GetCustomAttributes(typeof(DescriptionAttribute), false);
                // A member without a DescriptionAttribute gives an empty array. Indexing [0] then
                // throws, and the method returns "".
                return descriptions[0].Description;
            }
            catch (Exception)
            {
            }
            return retVal;

        }

        /// <summary>
        /// 获取枚举类型的有描述性枚举
        /// </summary>
        /// <param name="type"></param>
        /// <param name="des"></param>
        /// <returns></returns>
        public static object GetValue(Type type, string des)
        {
            object objs = null;
            if (!type.IsEnum)
            {
                throw new ArgumentException(type.Name + "不是一个枚举类型");
            }

            try
            {
                string[] names = Enum.GetNames(type);
                foreach (string name in names)
                {
                    Enum eval = (Enum)Enum.Parse(type, name);
                    if (eval != null)
                    {
                        // The loop has no break, so when several members share the same
                        // description, the last matching name wins.
                        if (GetName(eval) == des)
                        {
                            objs = eval;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // This wraps any failure from parsing or comparison and keeps the original
                // exception as the inner exception.
                throw (new Exception("转化枚举值发生了异常：" + des, error));
            }

            if (objs == null)
            {
                // This is reached when no description equals des. An empty des matches any member
                // that has no description.
                throw (new Exception("转化枚举值发生了异常：" + des));
            }


            return objs;
        }

        /// <summary>
        /// 获取枚举类中 枚举成员list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<EnumerationMember> GetEnumList<T>()
        {
            // Enum.GetValues throws ArgumentException when T is not an enum, so this method has no
            // explicit check of its own.
            Array enums = Enum.GetValues(typeof(T));
            List<EnumerationMember> list = new List<EnumerationMember>();
            foreach (Enum item in enums)
            {
                list.Add(new EnumerationMember()
                {
                    Value = item,
                    Description = GetName(item)
                });
            }
            return list;
        }
    }
}
