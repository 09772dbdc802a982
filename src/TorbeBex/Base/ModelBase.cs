using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace TorbeBex.Base
{
    /// <summary>
    /// Keeps each property's value under the property's name and tells bindings when it changes.
    /// </summary>
    public class ModelBase : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The value last stored under the property's name, or the default of T before any set.
        /// </summary>
        protected T GET<T>(Expression<Func<T>> property)
        {
            object value;
            return values.TryGetValue(PropertyName(property), out value) ? (T)value : default(T);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the stored one.
        /// </summary>
        protected void SET<T>(Expression<Func<T>> property, T value)
        {
            if (EqualityComparer<T>.Default.Equals(GET(property), value))
            {
                return;
            }
            var name = PropertyName(property);
            values[name] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        static string PropertyName<T>(Expression<Func<T>> property)
        {
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
