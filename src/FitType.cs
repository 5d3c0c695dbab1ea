/// <summary>
/// Names the fit choices: no fitting, or fitting to width.
/// </summary>
public enum FitType
{
    None,
    Width
}
