/*
 * Concrete timer entries for callbacks that take zero to three arguments. Each stores a delegate
 * of its exact Action type along with the argument values, and DoAction invokes the delegate with
 * them.
 */
using System;

internal class TimerData : AbsTimerData
{
	public TimerData()
	{
	}
    System.Action action;

    public override Delegate Action
    {
        get
        {
            return action;
        }
        set
        {
            // The as cast stores null for a delegate of any other type, and DoAction then throws a
            // NullReferenceException when it runs.
            action = value as System.Action;
        }
    }

    public override void DoAction()
    {
        action();
    }
}

internal class TimerData<T> : AbsTimerData
{
	public TimerData()
	{
	}
    System.Action<T> action;

    public override Delegate Action
    {
        get
        {
            return action;
        }
        set
        {
            action = value as System.Action<T>;
        }
    }
	
    /// <summary>
    /// The argument is read when DoAction runs, so any value set after scheduling is the one that
    /// gets passed.
    /// </summary>
    T arg1;
    public T Arg1
    {
        get { return arg1; }
        set { arg1 = value; }
    }

    public override void DoAction()
    {
        action(arg1);
    }
}

internal class TimerData<T, U> : AbsTimerData
{
	public TimerData()
	{
	}
    System.Action<T, U> action;

    public override Delegate Action
    {
        get
        {
            return action;
        }
        set
        {
            // Same type matching as the other variants: only an Action<T,U> is kept, and anything
            // else becomes null.
            action = value as System.Action<T,U>;
        }
    }

    T arg1;
    public T Arg1
    {
        get { return arg1; }
        set { arg1 = value; }
    }

    U arg2;
    public U Arg2
    {
        get { return arg2; }
        set { arg2 = value; }
    }

    public override void DoAction()
    {
        // Arguments are passed in the order Arg1, Arg2.
        action(arg1, arg2);
    }
}

internal class TimerData<T, U, V> : AbsTimerData
{
	public TimerData()
	{
	}
    System.Action<T, U, V> action;

    public override Delegate Action
    {
        get
        {
            return action;
        }
        set
        {
            action = value as System.Action<T, U, V>;
        }
    }

    T arg1;
    public T Arg1
    {
        get { return arg1; }
        set { arg1 = value; }
    }

    U arg2;
    public U Arg2
    {
        get { return arg2; }
        set { arg2 = value; }
    }

    V arg3;
    public V Arg3
    {
        get { return arg3; }
        set { arg3 = value; }
    }

    public override void DoAction()
    {
        action(arg1, arg2, arg3);
    }
}
