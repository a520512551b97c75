/*
 * Rounds a whole number in a TextBox up to the next even value after its binding has written it to
 * the source, then writes the corrected text back through the binding and selects it. It listens
 * for Binding.SourceUpdated, which WPF raises only for bindings with NotifyOnSourceUpdated set.
 * The handler is removed when the behavior detaches or the text box unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace RecorderUI.Behaviors
{
    public class MakeEvenTextBoxBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            if (AssociatedObject == null) return;

            AssociatedObject.Unloaded += Unloaded;
            AssociatedObject.AddHandler(Binding.SourceUpdatedEvent, new RoutedEventHandler(MakeContentsEven));
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject == null) return;
            AssociatedObject.Unloaded -= Unloaded;
            AssociatedObject.RemoveHandler(Binding.SourceUpdatedEvent, new RoutedEventHandler(MakeContentsEven));
        }

        private void Unloaded(object sender, RoutedEventArgs e)
        {
            OnDetaching();
        }

        private void MakeContentsEven(object sender, EventArgs args)
        {
            try
            {
                // The text is parsed as a double and truncated toward zero, so "7.9" becomes 7 and
                // then 8. Odd negatives move away from zero: -3 % 2 is -1, giving -4. Text that is
                // not a number throws FormatException, which is caught below.
                var number = (int)Convert.ToDouble(AssociatedObject.Text);
                var newNumber = number + number % 2;
                // Even values stop here; after the corrected value is written back, the next
                // SourceUpdated also stops here, so the handler does not keep re-entering itself.
                if (newNumber == number) return;

                AssociatedObject.Text = newNumber.ToString();
                AssociatedObject.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                AssociatedObject.SelectAll();
            }
            catch (FormatException)
            {
                //This could happen when a user tabs over into the region hud
            }
            catch (InvalidCastException)
            {
                //This could happen when a user tabs over into the region hud
            }
        }
    }
}
