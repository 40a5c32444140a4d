/*
 * Static entry points that forward event-scene requests to Scene.Control.RunMethod by method name,
 * passing output data as an object where given.
 */
using App.Event;

namespace App.Event {
public static class Control{
        public static void OutputData(OutputBase data){
                Scene.Control.RunMethod("OutputData" , (object)data);
        }

        public static void TransitionTitle(){
                Scene.Control.RunMethod("TransitionTitle");
        }

        public static void ReturnQuest(){
                Scene.Control.RunMethod("ReturnQuest");
        }

	public static void ReturnEventQuest(){
		Scene.Control.RunMethod("ReturnEventQuest");
	}
};
};
