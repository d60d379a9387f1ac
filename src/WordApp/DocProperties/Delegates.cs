/*
 * Setters for color, font, float, int and string values, plus toggle and list-update callbacks;
 * only the font setter returns an awaitable Task.
 */
using System.Threading.Tasks;

using quarefen.wordbe;

namespace WordApp.DocProperties;

public delegate void SetEditColorValueDelegate(EditColor value);

public delegate Task SetEditFontValueDelegate(EditFont value);

public delegate void SetFloatValueDelegate(float value);

public delegate void SetIntValueDelegate(int value);

public delegate void SetStringValueDelegate(string value);

public delegate void ToggleDelegate();

public delegate void UpdateListHandler();
