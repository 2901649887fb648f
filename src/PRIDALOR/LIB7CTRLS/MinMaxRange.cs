using System.Windows;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Generic;

namespace PRIDALOR.LIB7CTRLS
{
    /// <summary>
    /// Defines the attached properties MinVal and MaxVal and pushes their values into the
    /// validation rules of an element's bindings. When either one changes, reflection finds the
    /// element type's public static DependencyProperty fields. For each of those that is
    /// data-bound, every rule of its Binding receives the new value through a public property with
    /// the same name. Elements that are not loaded yet get the same pass repeated once on Loaded.
    /// </summary>
    public class MinMaxRange : DependencyObject
    {
        /// <summary>
        /// Registered with type object and a null default. The registered name "MinVal" is the
        /// property name that rule classes must match.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.RegisterAttached("MinVal", typeof(object),
            typeof(MinMaxRange), new UIPropertyMetadata(null, OnAttachedPropertyChanged));

        public static object GetMinVal(DependencyObject obj)
        {
            return obj.GetValue(MinProperty);
        }
 
        /// <summary>
        /// The setter takes int, so the value is stored boxed as an int.
        /// </summary>
        public static void SetMinVal(DependencyObject obj, int value)
        {
            obj.SetValue(MinProperty, value);
        }

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.RegisterAttached("MaxVal", typeof(object),
            typeof(MinMaxRange), new UIPropertyMetadata(null, OnAttachedPropertyChanged));

        public static object GetMaxVal(DependencyObject obj)
        {
            return obj.GetValue(MaxProperty);
        }

        public static void SetMaxVal(DependencyObject obj, int value)
        {
            obj.SetValue(MaxProperty, value);
        }

        private static void OnAttachedPropertyChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = obj as FrameworkElement;
            // The Loaded handler detaches itself before re-running, so it fires only once. This
            // call still goes on to the binding pass below.
            if (element != null && !element.IsLoaded)
            {
                RoutedEventHandler handler = null;
                handler = (s, a) => { element.Loaded -= handler; OnAttachedPropertyChanged(obj, e); };
                element.Loaded += handler;
            }

            // FlattenHierarchy also returns public static fields declared on base classes, so
            // inherited DependencyProperty fields are scanned too.
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.FlattenHierarchy | BindingFlags.Static | BindingFlags.Public);
            List<DependencyProperty> dependencyProperties = new List<DependencyProperty>();
 
            foreach (FieldInfo field in fields)
            {
                if (field.FieldType == typeof(DependencyProperty))
                    dependencyProperties.Add((DependencyProperty)field.GetValue(null));
            }
 
            foreach (DependencyProperty property in dependencyProperties)
            {
                if (BindingOperations.IsDataBound(obj, property))
                {
                    // GetBinding returns null when the binding is a MultiBinding or a
                    // PriorityBinding, and those are skipped.
                    Binding binding = BindingOperations.GetBinding(obj, property);
 
                    if (binding != null)
                    {
                        foreach (ValidationRule rule in binding.ValidationRules)
                        {
                            PropertyInfo[] props = rule.GetType().GetProperties();
                            foreach (PropertyInfo prop in props)
                            {
                                // The names are compared exactly, so a rule needs a public
                                // writable property named MinVal or MaxVal whose type accepts the
                                // value. Otherwise PropertyInfo.SetValue throws.
                                if (prop.Name.Equals(e.Property.Name))
                                    prop.SetValue(rule, e.NewValue, null);

                            }
                        }
                    }
                }
            }
        }
    }
}
