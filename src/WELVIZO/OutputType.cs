namespace WELVIZO
{
    /// <summary>
    /// Kind of a logged message. AnalyticsWrapper casts these values to its AnalysisType, so they
    /// must stay log=0, warning=1 and error=2.
    /// </summary>
    public enum OutputType
    {
        log = 0,
        warning = 1,
        error = 2
    }
}
