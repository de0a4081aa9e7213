/*
 * Turns a lambda such as x => x.Name into the string "Name", so change notification can be raised
 * through ViewModelBase.OnPropertyChanged without string literals.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Melderex.Client.ViewModel
{
    public static class ViewModelExtensions
    {
        public static void OnPropertyChanged<T, TProperty>(this T observableBase, Expression<Func<T, TProperty>> expression) where T : ViewModelBase
        {
            observableBase.OnPropertyChanged(observableBase.GetPropertyName(expression));
        }

        public static string GetPropertyName<T, TProperty>(this T owner, Expression<Func<T, TProperty>> expression)
        {
            var me = expression.Body as MemberExpression;

            // If the body is not a MemberExpression try to see if it's a UnaryExpression
            if (me == null)
            {
                // Cast to UnaryExpression
                var ue = expression.Body as UnaryExpression;
                // Any other body, such as a method call or constant, throws.
                if (ue == null)
                {
                    throw new ArgumentException("Expression must refer to a member.", "expression");
                }

                // Covers value-typed members wrapped in a Convert node, as in x => x.Count
                // compiled as Func<T, object>.
                me = ue.Operand as MemberExpression;
                if (me == null)
                {
                    throw new ArgumentException("Expression must refer to a member.", "expression");
                }
            }
            
            // Only the last member is named; x => x.A.B yields "B".
            return me.Member.Name;
        }
    }
}
