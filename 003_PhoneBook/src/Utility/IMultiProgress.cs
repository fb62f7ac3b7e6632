/*
 * Extends progress reporting over double values with text messages and child reporters that cover
 * a given part or the remaining work.
 */
using System;

namespace Utility
{
    public interface IMultiProgress : IProgress<double>
    {
        void ReportMessage(string message);
        IMultiProgress GetSubProgress(double part);
        IMultiProgress GetResidualProgress();
        double CurrentValue { get; }
        string CurrentReportMessage { get; }
        string TotalReportMessage { get; }
    }
}
