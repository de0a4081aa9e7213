/*
 * Walks a visual tree depth-first and collects, in pre-order, every descendant whose runtime type
 * is exactly T.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Melderex.Client.Extensions
{
    public static class DependencyObjectExtension
    {
        public static List<T> GetChildren<T>(this DependencyObject parent) where T : class
        {
            var children = new List<T>();

            var childCount = VisualTreeHelper.GetChildrenCount(parent);

            for (var i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                // The match is on the exact type, so instances of subclasses of T are not
                // collected.
                if (child.GetType() == typeof(T))
                    children.Add(child as T);

                // The search continues below matched children too, so matches nested inside other
                // matches are included.
                children.AddRange(child.GetChildren<T>());
            }

            return children;
        }
    }
}
