namespace BRASATEC.Data
{
    /// <summary>
    /// One choice task of a conjoint design version.
    /// </summary>
    public class ConjointTask
    {
    }
}
