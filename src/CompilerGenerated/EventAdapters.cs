/*
 * Lets typed listeners be registered where EventDispatcher takes an EventCallback over CEvent.
 * Each adapter stores one listener, and Adapt wraps it in a new adapter. Adapt returns a delegate
 * bound to that adapter's Invoke, which forwards the event either cast or dropped.
 */
using System;


namespace CompilerGenerated
{
	
	[Serializable]
	sealed class FocusEventAdapter
	{
		
		public FocusEventAdapter(FocusEventCallback from)
		{
			this.Listener = from;
		}
		
		private FocusEventCallback Listener;
		
		public void Invoke(pumpkin.events.CEvent e)
		{
			// Throws InvalidCastException if the dispatched CEvent is not a FocusEvent, and the
			// same holds for MouseEvent below.
			this.Listener.Invoke((pumpkin.events.FocusEvent) e);
		}
		
		public static pumpkin.events.EventDispatcher.EventCallback Adapt(FocusEventCallback from)
		{
			// Each call makes a fresh adapter, so two Adapt results for one listener are unequal
			// delegates.
			return new pumpkin.events.EventDispatcher.EventCallback(new FocusEventAdapter(from).Invoke);
		}
	}
	
	[Serializable]
	sealed class VoidEventAdapter
	{
		
		public VoidEventAdapter(VoidCallback from)
		{
			this.Listener = from;
		}
		
		private VoidCallback Listener;
		
		public void Invoke(pumpkin.events.CEvent e)
		{
			this.Listener.Invoke();
		}
		
		public static pumpkin.events.EventDispatcher.EventCallback Adapt(VoidCallback from)
		{
			return new pumpkin.events.EventDispatcher.EventCallback(new VoidEventAdapter(from).Invoke);
		}
	}
	
	[Serializable]
	sealed class MouseEventAdapter
	{
		
		public MouseEventAdapter(MouseEventCallback from)
		{
			this.Listener = from;
		}
		
		private MouseEventCallback Listener;
		
		public void Invoke(pumpkin.events.CEvent e)
		{
			this.Listener.Invoke((pumpkin.events.MouseEvent) e);
		}
		
		public static pumpkin.events.EventDispatcher.EventCallback Adapt(MouseEventCallback from)
		{
			return new pumpkin.events.EventDispatcher.EventCallback(new MouseEventAdapter(from).Invoke);
		}
	}
}
