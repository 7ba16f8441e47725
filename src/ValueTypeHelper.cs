/*
 * Copies the values of all public readable and writable value-type properties from one object to
 * another through reflection.
 */
using System.Linq;
using System.Reflection;

namespace Qualero.LineGene
{
    /// <summary>
    /// Helper for value type.
    /// </summary>
    public static class ValueTypeHelper
    {
        /// <summary>
        /// 更新值类型的属性。
        /// </summary>
        /// <typeparam name="T">设置类</typeparam>
        /// <param name="src">原对象</param>
        /// <param name="target">要更新的对象</param>
        public static void UpdateValueTypeProperites<T>(T src, T target) where T : class
        {
            // Properties come from the runtime type of src, so target must have that type too.
            // String and other reference-type properties are skipped, while enums, structs and
            // nullable values are copied.
            PropertyInfo[] propertyInfos = src.GetType().GetProperties().Where(x => x.CanRead && x.CanWrite && x.PropertyType.IsValueType).ToArray();
            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                propertyInfo.SetValue(target, propertyInfo.GetValue(src, null), null);
            }
        }
    }
}
