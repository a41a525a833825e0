/*
 * Reflection helpers for reading attributes and descriptions off members and for testing types,
 * plus loose conversions of objects to strings and booleans. The description lookups go through
 * GetAttribute, so they share its rule that a member may hold at most one attribute of the
 * requested type. The conversions never throw on null: they return null or false instead.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Fenritor.Common.Open.Extensions
{
    /// <summary>
    /// 类型扩展
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// 判断是否数字类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsNumeric(this Type type)
        {
            // Exact type match only, so int?, char, bool and enums all give false.
            return type == typeof(byte) || type == typeof(short) || type == typeof(int) ||
                   type == typeof(long) || type == typeof(sbyte) || type == typeof(ushort) ||
                   type == typeof(uint) || type == typeof(ulong) || type == typeof(decimal) ||
                   type == typeof(double) || type == typeof(float);
        }

        /// <summary>
        /// 获取成员上绑定的描述信息
        /// </summary>
        public static string ToDescription(this MemberInfo member, bool inherit = false)
        {
            var descriptionAttribute = GetAttribute<DescriptionAttribute>(member, inherit);
            // A member without a DescriptionAttribute yields null, which lets callers use ?? to
            // fall back to the member name.
            return descriptionAttribute != null ? descriptionAttribute.Description : default;
        }

        /// <summary>
        /// 获取成员上绑定的描述信息
        /// </summary>
        public static string ToDescription<TModel, TProperty>(this TModel @object, Expression<Func<TModel, TProperty>> propertyExpression, bool inherit = false)
        {
            // Works only when the lambda body is a member access such as x => x.Name; any other
            // body makes the dynamic .Member lookup throw at runtime.
            MemberInfo member = ((dynamic)propertyExpression.Body).Member;
            var descriptionAttribute = GetAttribute<DescriptionAttribute>(member, inherit);
            return descriptionAttribute != null ? descriptionAttribute.Description : default;
        }

        /// <summary>
        /// 判断成员上是否绑定了指定的特性
        /// </summary>
        public static bool AttributeExists<T>(this MemberInfo memberInfo, bool inherit)
            where T : Attribute
        {
            // Since GetCustomAttributes is already filtered by T, this is true whenever at least
            // one such attribute is present.
            return memberInfo.GetCustomAttributes(typeof(T), inherit).Any(m => (m as T) != null);
        }

        /// <summary>
        /// 获取成员上绑定的指定特性
        /// </summary>
        public static T GetAttribute<T>(this MemberInfo memberInfo, bool inherit)
            where T : Attribute
        {
            var attrs = memberInfo.GetCustomAttributes(typeof(T), inherit);
            // SingleOrDefault returns null when there is none but throws when the member carries
            // two or more attributes of type T.
            return attrs.SingleOrDefault() as T;
        }

        /// <summary>
        /// 获取成员上绑定的指定特性
        /// </summary>
        public static T[] GetAttributes<T>(this MemberInfo memberInfo, bool inherit)
            where T : Attribute
        {
            var attrs = memberInfo.GetCustomAttributes(typeof(T), inherit);
            // Returns an empty array, not null, when none are present.
            return attrs.Cast<T>().ToArray();
        }

        /// <summary>
        /// 判断某个类型是否实现了指定的泛型接口或继承于某个泛型父类
        /// </summary>
        public static bool IsAssignableToGenericType(this Type givenType, Type genericType)
        {
            // genericType must be a generic type such as IEnumerable<>; a non-generic type returns
            // false at once.
            if (!genericType.IsGenericType) return false;
            var interfaceTypes = givenType.GetInterfaces();
            // Compared by generic definition, so the check matches only when genericType is the
            // open form. For example, List<int> with IEnumerable<> passes, because
            // IEnumerable<int> reduces to IEnumerable<>.
            if (interfaceTypes.Any(interfaceType => interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == genericType))
                return true;
            if (givenType.IsGenericType && givenType.GetGenericTypeDefinition() == genericType)
                return true;
            var baseType = givenType.BaseType;
            // Walks up the base-class chain until a match is found or object's null base is
            // reached; for example, a subclass of Collection<int> matches Collection<> one level
            // up.
            return baseType != null && IsAssignableToGenericType(baseType, genericType);
        }
    }



    public static class GeneralTypeExtensions
    {
        public static string ToSafeString(this object value)

        {
            if (value == null)
            {
                return null;
            }

            return value.ToString();
        }

        public static bool ToBool(this object obj)
        {
            // Only a value whose text is "true", in any case, gives true; "1", "yes" and null all
            // give false.
            if (obj!=null && obj.ToString().Equals("true",StringComparison.CurrentCultureIgnoreCase))
            { 
                return true; 
            }
            return false;
        }

        public static bool ToBool(this string obj)
        {
            if (obj!= null && obj.Equals("true", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        public static bool ToBool(this int value)
        {
            return value!=0;
        }

        public static bool ToBool(this int? value)
        {
            // A null int? counts as zero, so it gives false.
            return (value ?? 0) != 0;
        }
    }
}
