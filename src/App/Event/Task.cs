/*
 * Event-scene task type that adds nothing to App.Task's behaviour.
 */
namespace App.Event
{
	public class Task : App.Task
	{
		
	};	
}
