/*
 * Event arguments that carry an old and a new first element, both set once in the constructor and
 * exposed read-only; T is restricted to reference types, so either element may be null.
 */
using System;

public sealed class KeyedPriorityQueueHeadChangedEventArgs<T> :EventArgs where T : class
{
    #region Instance Fields

    T newFirstElement;
    T oldFirstElement;

    #endregion Instance Fields

    #region Constructors

    /// <summary>
    ///  KeyedPriorityQueueHeadChangedEventArgs
    /// </summary>
    /// <param name="oldFirstElement"></param>
    /// <param name="newFirstElement"></param>
    public KeyedPriorityQueueHeadChangedEventArgs(T oldFirstElement, T newFirstElement)
    {
        this.oldFirstElement = oldFirstElement;
        this.newFirstElement = newFirstElement;
    }

    #endregion Constructors

    #region Instance Properties

    /// <summary>
    ///   NewFirstElement
    /// </summary>
    public T NewFirstElement
    {
        get { return this.newFirstElement; }
    }

    public T OldFirstElement
    {
        get { return oldFirstElement; }
    }

    #endregion Instance Properties
}
