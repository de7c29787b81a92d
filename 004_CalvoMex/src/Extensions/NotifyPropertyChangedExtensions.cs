/*
 * Registers and unregisters property-changed handlers through PropertyChangedEventManager: for one
 * property name, for all properties through an empty name, or for a property named by a lambda.
 * The lambda overloads read only the outermost member of the expression body, so x => x.Child.Name
 * registers "Name" on source itself. A body that is not a member access, such as a method call or
 * a conversion, throws ArgumentException. EnsureHandler removes before it adds.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace CalvoMex.Extensions
{
    public static class NotifyPropertyChangedExtensions
    {
        public static void AddHandler(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> handler)
        {
            // PropertyChangedEventManager takes an empty property name as a subscription to every
            // property change.
            source.AddHandler(handler, string.Empty);
        }

        public static void AddHandler(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> handler, string propertyName)
        {
            PropertyChangedEventManager.AddHandler(source, handler, propertyName);
        }

        public static void AddHandler<TSource, TProperty>(this TSource source, EventHandler<PropertyChangedEventArgs> handler, Expression<Func<TSource, TProperty>> propertyPath) where TSource : INotifyPropertyChanged
        {
            // Only a member access at the top of the body is accepted, and its member name is what
            // gets registered.
            if (!(propertyPath.Body is MemberExpression memberExpression))
                throw new ArgumentException($"{nameof(propertyPath)} body does not return the value of a property.");

            source.AddHandler(handler, memberExpression.Member.Name);
        }

        public static void RemoveHandler(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> handler)
        {
            source.RemoveHandler(handler, string.Empty);
        }

        public static void RemoveHandler(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> handler, string propertyName)
        {
            PropertyChangedEventManager.RemoveHandler(source, handler, propertyName);
        }

        public static void RemoveHandler<TSource, TProperty>(this TSource source, EventHandler<PropertyChangedEventArgs> handler, Expression<Func<TSource, TProperty>> propertyPath) where TSource : INotifyPropertyChanged
        {
            if (!(propertyPath.Body is MemberExpression memberExpression))
                throw new ArgumentException($"{nameof(propertyPath)} body does not return the value of a property.");

            source.RemoveHandler(handler, memberExpression.Member.Name);
        }

        public static void EnsureHandler(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> handler)
        {
            // Removing first means a handler already registered without a name is not registered a
            // second time.
            source.RemoveHandler(handler);
            source.AddHandler(handler);
        }

        public static void EnsureHandler(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> handler, string propertyName)
        {
            source.RemoveHandler(handler, propertyName);
            source.AddHandler(handler, propertyName);
        }

        public static void EnsureHandler<TSource, TProperty>(this TSource source, EventHandler<PropertyChangedEventArgs> handler, Expression<Func<TSource, TProperty>> propertyPath) where TSource : INotifyPropertyChanged
        {
            if (!(propertyPath.Body is MemberExpression memberExpression))
                throw new ArgumentException($"{nameof(propertyPath)} body does not return the value of a property.");

            source.RemoveHandler(handler, memberExpression.Member.Name);
            source.AddHandler(handler, memberExpression.Member.Name);
        }
    }
}
