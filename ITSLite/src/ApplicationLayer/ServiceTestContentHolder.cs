/*
 * Holds two fixed sample records, each a run of key=value lines under an [UpdMeas] header, and
 * returns them as the service test's input.
 */
using System.Collections.Generic;

namespace ITSLite.ApplicationLayer
{
    /// <summary>The sample records of the service test run: a DPA 75C and a DTL C record.</summary>
    internal static class ServiceTestContentHolder
    {
        /// <summary>
        /// Each line, the last included, ends in a single "\n", and no blank line follows it.
        /// MeasSer lines carry slash-separated values, and the measserNstepM lines of the second
        /// record tie a series N to a step M. The values are kept exactly as written.
        /// </summary>
        private const string Dpa75C = "[UpdMeas]\nmeas=Service test DPA\nmeasdt=20150101120000\nmethod=2\ninstrname=DPA 75C\n" +
            "fwversion=1.0\nserialno=TEST-DPA\nprobenr=\nreadonly=1\nnorm=IEC 60156\nelectrodes=0\nspacing=2.5\nspacingUnit=0\n" +
            "frequency=50\ntemperature=215\ntempunit=0\nstopcause=0\nnumoftests=3\nmeasreshandle=0\nallevaluation=2\n" +
            "pause1=300\npause=120\nstirrer=1\nstirrer1=1\nstep=2000\nrateofrise=2000\nmaxoutvolt=75000\npermanentstirrer=0\n" +
            "testinfinite=0\nfinalresult=1\nallaverage=41000\nalldeviation=1500\nallaverageer=2.5\nallratio=3.1\nmeasser=2\n" +
            "MeasSer0=3/0/40000/1200/2.5/3000\nMeasSer0Value0=38000/0\nMeasSer0Value1=39000/0\nMeasSer0Value2=40000/0\n" +
            "MeasSer1=3/0/41000/1200/2.5/3000\nMeasSer1Value0=39000/0\nMeasSer1Value1=40000/0\nMeasSer1Value2=41000/0\n";

        private const string DtlC = "[UpdMeas]\nmeas=Service test DTL\nmeasdt=20150101120000\nmethod=1\ninstrname=DTL C\n" +
            "fwversion=2.0\nserialno=TEST-DTL\nprobenr=S-1\nreadonly=1\nnorm=IEC 60247\ncelltype=1\ncellname=Cell A\n" +
            "cellserialnbr=C1\ncellcalib=20140101120000\ncellconstant=60\ntemperature=900\ntempunit=0\nstopcause=0\n" +
            "allevaluation=0\nstep0=1/2000/90/0/0/50/0\nmeasser=2\nallaverage=0.00126\nallaveragetd1=0.00126\n" +
            "allaveragetd2=0.0013\nallaveragetd_frequ1=50\nallaveragetd_frequ2=60\nallaverageer=2.2\n" +
            "MeasSer0=0.00123/1/2.2/1/1e12/1/1e12/1e12/1/50/0.00123/1/60/0.0013/1\n" +
            "MeasSer1=0.00130/1/2.2/1/1e12/1/1e12/1e12/1/50/0.00130/1/60/0.0014/1\n" +
            "measser0step0=0.00123/2.2/1e12/1e12/2000/90/50/0/0/90/0/1/20150101120000/50/0.00123/60/0.0013\n" +
            "measser1step0=0.00130/2.2/1e12/1e12/2000/90/50/0/0/90/0/1/20150101120000/50/0.00130/60/0.0014\n";

        /// <summary>
        /// Builds a new list on every call, so callers may change it freely; the order is always
        /// the DPA record first, then the DTL record.
        /// </summary>
        public static List<string> GetTestProtocols()
        {
            return new List<string> { Dpa75C, DtlC };
        }
    }
}
