using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Converters
{
    /// <summary>
    /// Binds a target to several bindings at once: their values go through Converter (an
    /// IMultiValueConverter) or, without one, are formatted with StringFormat.
    /// </summary>
    [ContentProperty(nameof(Bindings))]
    public class MultiBinding : IMarkupExtension<Binding>
    {
        public IList<BindingBase> Bindings { get; set; } = new List<BindingBase>();
        public string StringFormat { get; set; }
        public IMultiValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        public Binding ProvideValue(IServiceProvider serviceProvider)
        {
            var values = new Values(this);
            var target = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as BindableObject;
            if (target != null)
            {
                values.BindingContext = target.BindingContext;
                target.BindingContextChanged += (sender, e) => values.BindingContext = target.BindingContext;
            }
            return new Binding(nameof(Values.Result), source: values);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        // Holds the value of each binding and the combined result.
        class Values : BindableObject
        {
            public static readonly BindableProperty ResultProperty = BindableProperty.Create(nameof(Result), typeof(object), typeof(Values));
            readonly MultiBinding owner;
            readonly BindableProperty[] properties;

            public Values(MultiBinding owner)
            {
                this.owner = owner;
                properties = owner.Bindings.Select((binding, i) => BindableProperty.Create("Value" + i, typeof(object), typeof(Values),
                    propertyChanged: (bindable, oldValue, newValue) => ((Values)bindable).Update())).ToArray();
                for (int i = 0; i < properties.Length; i++)
                    SetBinding(properties[i], owner.Bindings[i]);
            }

            public object Result => GetValue(ResultProperty);

            void Update()
            {
                var values = properties.Select(GetValue).ToArray();
                SetValue(ResultProperty, owner.Converter != null
                    ? owner.Converter.Convert(values, typeof(object), owner.ConverterParameter, CultureInfo.CurrentCulture)
                    : string.Format(owner.StringFormat ?? string.Join(" ", values.Select((v, i) => "{" + i + "}")), values));
            }
        }
    }
}
