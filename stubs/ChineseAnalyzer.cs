// Stand-in for CLAS.ChineseAnalyzer, handing on to SmartChineseAnalyzer of Lucene.Net 4.8.
extern alias L;
using L::Lucene.Net.Util;

namespace CLAS
{
    public class ChineseAnalyzer : Lucene.Net.Analysis.Analyzer
    {
        public ChineseAnalyzer()
        {
            Inner = new Lucene.Net.Analysis.Cn.Smart.SmartChineseAnalyzer(LuceneVersion.LUCENE_48);
        }
    }
}
