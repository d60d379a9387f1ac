/*
 * Dump output formats: debug text or JSON.
 */
namespace quarefen.wordbe;

public enum DumpOutput
{
    debugText,
    json,
}
