/*
 * Combines two boolean operands with And, Or or Xor and exposes the outcome as a binding. The
 * operands and the operator are bindable properties that share one change handler. That handler
 * recomputes the result and stores it in a BooleanOperatorExtensionResult owned by the extension.
 * ProvideValue returns a Binding to that object's Value, so later operand changes reach the target
 * through PropertyChanged.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.Utils;
using System.Linq.Expressions;

namespace Ixtania.XForms.Markup
{
	public class BooleanOperatorExtensionResult : INotifyPropertyChanged
	{
		private bool mValue;

		public bool Value
		{
			get { return mValue; }
			set
			{
				// PropertyChanged is raised only when the value really changes, so repeated equal
				// results cause no update.
				if (mValue != value)
				{
					mValue = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(
						ObjectExtensions.GetPropertyName<BooleanOperatorExtensionResult, bool>(o => o.Value)));
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}

	public class BooleanOperatorExtension : BindableObject, IMarkupExtension<Binding>
	{
		public static readonly BindableProperty Operand1Property = BindableProperty.Create(
			ObjectExtensions.GetPropertyName<BooleanOperatorExtension, bool>(o => o.Operand1), typeof(bool),
			typeof(BooleanOperatorExtension), default(bool), BindingMode.OneWay, propertyChanged: OperandChangedHandler);

		public static readonly BindableProperty Operand2Property = BindableProperty.Create(
			ObjectExtensions.GetPropertyName<BooleanOperatorExtension, bool>(o => o.Operand2), typeof(bool),
			typeof(BooleanOperatorExtension), default(bool), BindingMode.OneWay, propertyChanged: OperandChangedHandler);

		/// <summary>
		/// Operator defaults to And. With both operands defaulting to false, the initial result is
		/// false, which matches mResult's starting Value.
		/// </summary>
		public static readonly BindableProperty OperatorProperty = BindableProperty.Create(
			ObjectExtensions.GetPropertyName<BooleanOperatorExtension, BooleanOperator>(o => o.Operator), typeof(BooleanOperator),
			typeof(BooleanOperatorExtension), BooleanOperator.And, BindingMode.OneWay, propertyChanged: OperandChangedHandler);

		/// <summary>
		/// There is one result object per extension, and the binding from ProvideValue points at
		/// it, so recalculations stored here reach the target.
		/// </summary>
		private BooleanOperatorExtensionResult mResult;

		public bool Operand1
		{
			get { return (bool)GetValue(Operand1Property); }
			set { SetValue(Operand1Property, value); }
		}

		public bool Operand2
		{
			get { return (bool)GetValue(Operand2Property); }
			set { SetValue(Operand2Property, value); }
		}

		public BooleanOperator Operator
		{
			get { return (BooleanOperator)GetValue(OperatorProperty); }
			set { SetValue(OperatorProperty, value); }
		}

		public BooleanOperatorExtension() : base()
		{
			mResult = new BooleanOperatorExtensionResult();
		}

		private static void OperandChangedHandler(BindableObject sender, object oldValue, object newValue)
		{
			var extension = (BooleanOperatorExtension)sender;
			// Example: Operator Xor with Operand1 true and Operand2 false gives true. Setting
			// Operand2 to true then gives false and raises PropertyChanged.
			extension.mResult.Value = extension.CalculateResult();
		}

		private bool CalculateResult()
		{
			switch (this.Operator)
			{
				case BooleanOperator.And:
					return this.Operand1 && this.Operand2;
				case BooleanOperator.Or:
					return this.Operand1 || this.Operand2;
				case BooleanOperator.Xor:
					return this.Operand1 ^ this.Operand2;
				// Any other operator value yields false.
				default:
					return false;
			}
		}

		public Binding ProvideValue(IServiceProvider serviceProvider)
		{
			var binding = new Binding();
			binding.Path = ObjectExtensions.GetPropertyName<BooleanOperatorExtensionResult, bool>(o => o.Value);
			binding.Source = mResult;
			return binding;
		}

		object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
		{
			return ProvideValue(serviceProvider);
		}
	}
}
