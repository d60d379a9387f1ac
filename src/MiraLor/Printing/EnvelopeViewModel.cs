namespace MiraLor.Printing
{
    public class EnvelopeViewModel
    {
    }
}
