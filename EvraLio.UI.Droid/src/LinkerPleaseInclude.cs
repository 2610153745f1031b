/*
 * Each method references members that MvvmCross bindings reach only by name, so that they are
 * referenced in code. These include widget events such as Click, CheckedChange and
 * ProgressChanged, properties such as Text, Visibility, Alpha and Hint, and the CollectionChanged
 * and CanExecuteChanged members of the binding interfaces. The bodies both read and write each
 * property, which references its getter and its setter.
 */
using System;
using System.Collections.Specialized;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace EvraLio.UI.Droid
{
    /// <summary>
    /// Dummy class to avoid the linker removing the following types
    /// </summary>
    public class LinkerPleaseInclude
    {
        public void Include(Button button)
        {
            button.Click += (s, e) => {
                button.Text = button.Text ?? "";
            };
        }

        public void Include(ImageButton button)
        {
            button.Click += (s, e) => {
                button.ContentDescription = button.ContentDescription ?? "";
            };
        }

        public void IncludeVisibility(View widget)
        {
            // Adding one to Visibility and taking 1 minus Alpha touch both accessors of each
            // property in a single statement.
            widget.Visibility = widget.Visibility + 1;
            widget.Alpha = 1-widget.Alpha;
        }

        public void Include(CheckBox checkBox)
        {
            checkBox.CheckedChange += (sender, args) => {
                checkBox.Checked = !checkBox.Checked;
            };
        }

        public void Include(View view)
        {
            view.Click += (s, e) => {
                view.ContentDescription = view.ContentDescription ?? "";
            };
            view.Selected = !view.Selected;
        }

        public void Include(TextView text)
        { 
            text.AfterTextChanged += (sender, args) => {
                text.Text = text.Text ?? "";
            };
            text.Hint = text.Hint ?? "";
        } 

        public void Include (CompoundButton cb) {
               cb.CheckedChange += (sender, args) => {
                cb.Checked = !cb.Checked;
        };
    }

        public void Include(SeekBar sb)
        {
			sb.ProgressChanged += (sender, args) => {
				sb.Progress++;
			};
		}

        public void Include(INotifyCollectionChanged changed)
        {
                // The interpolated string reads every property of the event arguments, so their
                // getters are referenced too.
                changed.CollectionChanged += (s, e) => { var test = $"{e.Action}{e.NewItems}{e.NewStartingIndex}{e.OldItems}{e.OldStartingIndex}"; };
        }

        public void Include(System.Windows.Input.ICommand command)
        {
            command.CanExecuteChanged += (s, e) => { if (command.CanExecute(null)) command.Execute(null); };
        }
    }
}
