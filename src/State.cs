public class State
{
	public delegate void Callback();
	private Callback onEnter;
	private Callback onUpdate;
	private Callback onExit;
	private Callback condition;
	/// <summary>
	/// True until the first Update runs onEnter; Exit sets it back so a state re-entered later runs
	/// onEnter again.
	/// </summary>
	private bool enter = true;

	public State() {}

	void Enter() //onenter function
	{
		if(!enter) return;

		if(onEnter != null) onEnter();
		enter = false; //cant enter again
	}

	public void Update()
	{
		Enter();

		if(onUpdate != null) onUpdate();
		// Condition runs after onUpdate in the same frame, so a switch it triggers happens after
		// this frame's update work.
		if(condition != null) condition();
	}

	public void Exit()
	{
		if(onExit != null) onExit();
		enter = true; //we can enter again
	}	

	/// <summary>
	/// Callbacks bind by position: first is enter, second update, third exit; extras are ignored
	/// and missing ones keep their old value.
	/// </summary>
	public void Set(params Callback[] callbacks)
	{
		for(int i = 0; i < callbacks.Length; ++i) //cycle through all the methods
		{
			switch(i)
			{
				case 0:
					OnEnter(callbacks[i]);
				break;
				
				case 1:
					OnUpdate(callbacks[i]);
				break;
				
				case 2:
					OnExit(callbacks[i]);
				break;
			}
		}
	}

	//on enter
	public void OnEnter(Callback callback)
	{
		onEnter = callback;
	}

	//on update
	public void OnUpdate(Callback callback)
	{
		onUpdate = callback;
	}

	//on exit
	public void OnExit(Callback callback)
	{
		onExit = callback;

	}

		//condition for switching states
	public void Condition(Callback callback)
	{
		// Conditions accumulate with +=, so calling this twice runs both each update.
		condition += callback;
	}

}
