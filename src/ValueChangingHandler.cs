/*
 * Declares the handler signature that takes a sender object and ValueChangingArgs.
 */
namespace Vector.CANalyzer.ExtendedSandGrid
{
    public delegate void ValueChangingHandler(object sender, ValueChangingArgs e);
}
