// Part of the MvvmCross replacement: property change notification for view models and view items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(MvxPropertyNames.Of(property.Body));
        }

        public void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        public void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>Raised on the main thread, so bound views change there.</summary>
        public virtual void RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            MvxMainThread.Run(() => PropertyChanged?.Invoke(this, changedArgs));
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    static class MvxPropertyNames
    {
        /// <summary>The dotted path of a member expression such as `() => Title` or `vm => vm.A.B[2]`.</summary>
        public static string Of(Expression expression)
        {
            var parts = new List<string>();
            while (true)
            {
                switch (expression)
                {
                    case UnaryExpression unary when unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked:
                        expression = unary.Operand;
                        continue;
                    case MemberExpression member when !(member.Expression is ConstantExpression):
                        parts.Insert(0, "." + member.Member.Name);
                        expression = member.Expression;
                        if (expression == null)
                            break;
                        continue;
                    case MemberExpression member:
                        parts.Insert(0, "." + member.Member.Name);
                        break;
                    case MethodCallExpression call when call.Method.Name == "get_Item" && call.Arguments.Count == 1:
                        parts.Insert(0, "[" + Expression.Lambda(call.Arguments[0]).Compile().DynamicInvoke() + "]");
                        expression = call.Object;
                        continue;
                    case BinaryExpression binary when binary.NodeType == ExpressionType.ArrayIndex:
                        parts.Insert(0, "[" + Expression.Lambda(binary.Right).Compile().DynamicInvoke() + "]");
                        expression = binary.Left;
                        continue;
                    case ParameterExpression _:
                        break;
                    default:
                        throw new ArgumentException("Not a property path: " + expression);
                }
                break;
            }
            return string.Concat(parts).TrimStart('.');
        }
    }
}
