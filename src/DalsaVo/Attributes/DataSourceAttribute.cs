/*
 * Attribute for a property that carries display metadata (caption, entity name, width, order,
 * visibility, key flag, searchability) to be read by reflection. The constructor makes every
 * marked property shown and searchable and gives it index 99 unless the usage sets these.
 */
using System;

namespace DalsaVo.Attributes
{
    [Serializable]
    [AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DataSourceAttribute : Attribute
    {
        public DataSourceAttribute()
        {
            // The index starts at defaultIndex, 99, so it stays 99 for any usage that does not
            // assign index.
            this.index = defaultIndex;

            this.show = true;

            this.canSearch = true;
        }

        /// <summary>
        /// 显示控件名称
        /// </summary>
        public string disPlayName { get; set; }

        /// <summary>
        /// 实体属性名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 宽度 g = w1 * 30
        /// </summary>
        public int width { get; set; }

        /// <summary>
        /// 显示
        /// </summary>
        public bool show { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int index { get; set; }

        /// <summary>
        /// 是否实体主键
        /// </summary>
        public bool IsKey { get; set; }

        public bool canSearch { get; set; }

        /// <summary>
        /// A read-only instance property that is always 99; the constructor reads it only to seed
        /// index.
        /// </summary>
        public int defaultIndex { get { return 99; } }

    }
}
