// Stand-in for System.Windows.Interactivity (the outside behaviours library, not served by any registry here):
// the Behavior base classes and the Interaction.Behaviors attached collection that attaches a behaviour to an
// element, written from this project's callers (RecorderUI's behaviours and MonitorAware's).
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
	/// <summary>A piece of logic attached to one element: Attach sets AssociatedObject and calls OnAttached.</summary>
	public abstract class Behavior : Freezable
	{
		private DependencyObject _associatedObject;

		protected DependencyObject AssociatedObjectBase => _associatedObject;

		protected abstract Type AssociatedType { get; }

		public void Attach(DependencyObject dependencyObject)
		{
			if (dependencyObject == _associatedObject)
			{
				return;
			}
			if (_associatedObject != null)
			{
				throw new InvalidOperationException("The behavior is already attached to another element.");
			}
			if (dependencyObject != null && !AssociatedType.IsInstanceOfType(dependencyObject))
			{
				throw new InvalidOperationException($"{GetType().Name} cannot be attached to a {dependencyObject.GetType().Name}.");
			}
			_associatedObject = dependencyObject;
			OnAttached();
		}

		public void Detach()
		{
			OnDetaching();
			_associatedObject = null;
		}

		protected virtual void OnAttached()
		{
		}

		protected virtual void OnDetaching()
		{
		}

		protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
	}

	/// <summary>A behavior for elements of type T.</summary>
	public abstract class Behavior<T> : Behavior where T : DependencyObject
	{
		protected T AssociatedObject => (T)AssociatedObjectBase;

		protected override Type AssociatedType => typeof(T);
	}

	/// <summary>The behaviours of one element; adding one attaches it, removing one detaches it.</summary>
	public sealed class BehaviorCollection : FreezableCollection<Behavior>
	{
		private readonly DependencyObject _owner;

		internal BehaviorCollection(DependencyObject owner)
		{
			_owner = owner;
			((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			foreach (Behavior behavior in e.OldItems ?? new Behavior[0])
			{
				behavior.Detach();
			}
			foreach (Behavior behavior in e.NewItems ?? new Behavior[0])
			{
				behavior.Attach(_owner);
			}
		}

		protected override Freezable CreateInstanceCore() => new BehaviorCollection(_owner);
	}

	/// <summary>Holds the Behaviors attached collection (XAML: &lt;i:Interaction.Behaviors&gt;).</summary>
	public static class Interaction
	{
		private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
			"ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

		public static BehaviorCollection GetBehaviors(DependencyObject obj)
		{
			var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
			if (behaviors == null)
			{
				behaviors = new BehaviorCollection(obj);
				obj.SetValue(BehaviorsProperty, behaviors);
			}
			return behaviors;
		}
	}
}
