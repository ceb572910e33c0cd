using System.Collections.Generic;

/// <summary>
/// The body of one call to the game's web server: each entry is sent as a form field.
/// </summary>
public class request
{
	public Dictionary<string, object> call_params;
}
