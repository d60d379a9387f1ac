using System.Printing;

namespace MiraLor.Printing
{
    /// <summary>
    /// The envelope a document is laid out for, as the printer needs it: the paper it is.
    /// </summary>
    public class EnvelopeViewModel
    {
        public EnvelopeViewModel(object envelope)
        {
            Envelope = envelope;
        }

        public object Envelope { get; }

        /// <summary>
        /// The print ticket's name of the envelope's paper; null when it is no standard envelope.
        /// </summary>
        public PageMediaSizeName? PageMediaSizeName
        {
            get
            {
                return null;
            }
        }
    }
}
