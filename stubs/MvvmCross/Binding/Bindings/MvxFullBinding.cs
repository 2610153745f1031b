// Part of the MvvmCross replacement: one binding of a target to a source path.
using System;
using System.Globalization;
using System.Windows.Input;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding.Bindings
{
    public interface IMvxUpdateableBinding : IDisposable
    {
        object DataContext { get; set; }
    }

    public class MvxBindingDescription
    {
        public string TargetName { get; set; }

        public string SourcePath { get; set; }

        public string ConverterName { get; set; }

        public IMvxValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public MvxBindingMode Mode { get; set; }

        public override string ToString() => TargetName + " " + SourcePath + (ConverterName != null ? ", Converter=" + ConverterName : "");
    }

    public class MvxFullBinding : IMvxUpdateableBinding
    {
        readonly MvxBindingDescription _description;
        readonly IMvxTargetBinding _targetBinding;
        readonly MvxSourcePath _sourcePath;
        readonly IMvxValueConverter _converter;
        readonly MvxBindingMode _mode;

        public MvxFullBinding(object target, MvxBindingDescription description)
        {
            _description = description;
            _converter = description.Converter ?? (description.ConverterName == null ? null : Mvx.Resolve<IMvxValueConverterLookup>().Find(description.ConverterName));
            _targetBinding = Mvx.Resolve<IMvxTargetBindingFactoryRegistry>().CreateBinding(target, description.TargetName);
            if (_targetBinding == null)
            {
                Mvx.Warning("No target binding {0} on {1}", description.TargetName, target.GetType().Name);
                return;
            }
            _mode = description.Mode == MvxBindingMode.Default ? _targetBinding.DefaultMode : description.Mode;
            _sourcePath = new MvxSourcePath(description.SourcePath, () =>
            {
                if (_mode == MvxBindingMode.OneWay || _mode == MvxBindingMode.TwoWay)
                    UpdateTarget();
            });
            if (_mode == MvxBindingMode.TwoWay || _mode == MvxBindingMode.OneWayToSource)
            {
                _targetBinding.SubscribeToEvents();
                _targetBinding.ValueChanged += (s, e) => UpdateSource(e.Value);
            }
        }

        public object DataContext
        {
            get => _sourcePath?.Source;
            set
            {
                if (_sourcePath == null)
                    return;
                _sourcePath.Source = value;
                if (_mode != MvxBindingMode.OneWayToSource)
                    UpdateTarget();
            }
        }

        // Nothing is set while there is no DataContext; a path that cannot be followed gives null.
        void UpdateTarget()
        {
            if (_sourcePath.Source == null)
                return;
            try
            {
                _sourcePath.TryGetValue(out var value);
                if (_converter != null)
                    value = _converter.Convert(value, _targetBinding.TargetType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                _targetBinding.SetValue(value);
            }
            catch (Exception exception)
            {
                Mvx.Warning("Binding {0} failed: {1}", _description, exception);
            }
        }

        void UpdateSource(object value)
        {
            try
            {
                if (_converter != null)
                    value = _converter.ConvertBack(value, _sourcePath.LastProperty?.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                _sourcePath.SetValue(value);
            }
            catch (Exception exception)
            {
                Mvx.Warning("Binding {0} failed to set the source: {1}", _description, exception);
            }
        }

        public void Dispose()
        {
            _targetBinding?.Dispose();
            _sourcePath?.Dispose();
        }
    }

    // Wraps the bound command so that it executes with a fixed parameter (CommandParameter=...).
    public class MvxCommandParameterValueConverter : MvxValueConverter<ICommand, ICommand>
    {
        protected override ICommand Convert(ICommand value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : new ParameterCommand(value, parameter);
        }

        class ParameterCommand : ICommand
        {
            readonly ICommand _command;
            readonly object _parameter;

            public ParameterCommand(ICommand command, object parameter)
            {
                _command = command;
                _parameter = parameter;
            }

            public event EventHandler CanExecuteChanged
            {
                add => _command.CanExecuteChanged += value;
                remove => _command.CanExecuteChanged -= value;
            }

            public bool CanExecute(object parameter) => _command.CanExecute(_parameter);

            public void Execute(object parameter) => _command.Execute(_parameter);
        }
    }
}
