/*
 * Extracts a member's name from a lambda, with overloads for an instance lambda (called as an
 * extension or statically) and for a parameterless one. A body wrapped in a conversion, such as a
 * value-type member boxed to object, is unwrapped first, so x => x.Count gives "Count" either way.
 */
using System;
using System.Linq.Expressions;

namespace Ixtania.XForms.Utils
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// The extended object is never read; only the expression decides the result.
		/// </summary>
		public static string GetPropertyName<TObject, TProperty> (this object @object, Expression<Func<TObject, TProperty>> propertyExpr)
		{
			if (propertyExpr != null) {
				MemberExpression memberExpr = null;
				// A body that is neither a member access nor a conversion around one fails the
				// cast with InvalidCastException; a null expression throws ArgumentNullException.
				if (propertyExpr.Body is UnaryExpression) {
					memberExpr = (MemberExpression)((UnaryExpression)propertyExpr.Body).Operand;
				} else {
					memberExpr = (MemberExpression)propertyExpr.Body;
				}
				return memberExpr.Member.Name;
			}
			throw new ArgumentNullException ("Expression is null");
		}

		public static string GetPropertyName<TObject, TProperty> (Expression<Func<TObject, TProperty>> propertyExpr)
		{
			if (propertyExpr != null) {
				MemberExpression memberExpr = null;
				if (propertyExpr.Body is UnaryExpression) {
					memberExpr = (MemberExpression)((UnaryExpression)propertyExpr.Body).Operand;
				} else {
					memberExpr = (MemberExpression)propertyExpr.Body;
				}
				return memberExpr.Member.Name;
			}
			throw new ArgumentNullException ("Expression is null");
		}

		/// <summary>
		/// Suits closures such as () =&gt; Name, where the body is a member access on a captured
		/// instance.
		/// </summary>
		public static string GetPropertyName<TProperty> (Expression<Func<TProperty>> propertyExpr)
		{
			if (propertyExpr != null) {
				MemberExpression memberExpr = null;
				if (propertyExpr.Body is UnaryExpression) {
					memberExpr = (MemberExpression)((UnaryExpression)propertyExpr.Body).Operand;
				} else {
					memberExpr = (MemberExpression)propertyExpr.Body;
				}
				return memberExpr.Member.Name;
			}
			throw new ArgumentNullException ("Expression is null");
		}
	}
}
