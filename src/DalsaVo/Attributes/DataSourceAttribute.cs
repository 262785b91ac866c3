using System;
using System.Runtime.CompilerServices;

namespace DalsaVo.Attributes
{
    /// <summary>
    /// Marks a property as a display column for its entity.
    /// </summary>
    [Serializable]
    [AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DataSourceAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSourceAttribute()
        {
            // Columns given no explicit index get 99. They are shown and searchable unless set
            // otherwise, and IsKey defaults to false.
            this.index = defaultIndex;

            this.show = true;

            this.canSearch = true;
        }

        /// <summary>
        /// 显示控件名称
        /// </summary>
        public string disPlayName { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// 实体属性名称
        /// </summary>
        public string name { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// 宽度 g = w1 * 30
        /// </summary>
        public int width { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// 显示
        /// </summary>
        public bool show { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int index { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// 是否实体主键
        /// </summary>
        public bool IsKey { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        /// <summary>
        /// Whether the column can be used in searches. Defaults to true.
        /// </summary>
        public bool canSearch { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        public int defaultIndex { [MethodImpl(MethodImplOptions.NoInlining)]get { return 99; } }

    }
}
