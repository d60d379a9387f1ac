using System;
using System.Collections.Generic;
using quarefen.wordbe;

namespace MiraLor.Printing
{
    /// <summary>
    /// The envelope a document is laid out for, as the printer needs it: the paper it is.
    /// </summary>
    public class EnvelopeViewModel
    {
        /// <summary>
        /// The print ticket's papers of the envelopes the engine knows, by envelope name.
        /// </summary>
        private static readonly Dictionary<string, System.Printing.PageMediaSizeName> MediaSizeNames = new Dictionary<string, System.Printing.PageMediaSizeName>(StringComparer.OrdinalIgnoreCase)
        {
            { "Size 10", System.Printing.PageMediaSizeName.NorthAmericaNumber10Envelope },
            { "DL", System.Printing.PageMediaSizeName.ISODLEnvelope },
            { "C5", System.Printing.PageMediaSizeName.ISOC5Envelope },
            { "B5", System.Printing.PageMediaSizeName.ISOB5Envelope },
            { "Monarch", System.Printing.PageMediaSizeName.NorthAmericaMonarchEnvelope },
        };

        public EnvelopeViewModel(Envelope envelope)
        {
            Envelope = envelope;
        }

        public Envelope Envelope { get; }

        public string Name => Envelope?.ToString();

        /// <summary>
        /// The print ticket's name of the envelope's paper; null when it is no standard envelope.
        /// </summary>
        public System.Printing.PageMediaSizeName? PageMediaSizeName
        {
            get
            {
                return Name != null && MediaSizeNames.TryGetValue(Name, out System.Printing.PageMediaSizeName mediaSizeName)
                    ? mediaSizeName
                    : (System.Printing.PageMediaSizeName?)null;
            }
        }
    }
}
