namespace quarefen.wordbe;

/// <summary>
/// Named page sizes and envelope formats, with A4 as the zero default.
/// </summary>
public enum SectionPropertiesPageSize
{
    A4,
    A3,
    A5,
    B4,
    B5,
    Letter,
    Tabloid,
    Ledger,
    Legal,
    Statement,
    Executive,
    Folio,
    Quarto,
    Envelope10,
    EnvelopeDL,
    EnvelopeC5,
    EnvelopeB5,
    EnvelopeMonarch,
}
