namespace RentaRel.BusinessLayer.Delegates
{
    /// <summary>
    /// A method without arguments that returns a value. The result type comes first.
    /// </summary>
    public delegate TResult Function<TResult>();

    /// <summary>
    /// A method with one argument that returns a value. The result type comes first.
    /// </summary>
    public delegate TResult Function<TResult, T1>(T1 arg1);

    /// <summary>
    /// A method with two arguments that returns a value. The result type comes first.
    /// </summary>
    public delegate TResult Function<TResult, T1, T2>(T1 arg1, T2 arg2);

    /// <summary>
    /// A method with three arguments that returns a value. The result type comes first.
    /// </summary>
    public delegate TResult Function<TResult, T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

    /// <summary>
    /// A method with one argument that returns nothing.
    /// </summary>
    public delegate void Procedure<T1>(T1 arg1);

    /// <summary>
    /// A method with two arguments that returns nothing.
    /// </summary>
    public delegate void Procedure<T1, T2>(T1 arg1, T2 arg2);
}
