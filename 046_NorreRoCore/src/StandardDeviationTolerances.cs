/*
 * Declares a tolerances class with a nested private class; neither holds state or does work.
 */
using PRIRONOR.Certificates.Common.Models;

public class StandardDeviationTolerances
{
    public StandardDeviationTolerances()
    {
        
    }

    private class ClassDataTable
    {
        public ClassDataTable()
        {
            
        }
    }
}
