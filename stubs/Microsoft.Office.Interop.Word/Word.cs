// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word), which no package
// registry serves. It holds only the members that WordToImage calls, and each one hands its call on to
// Word itself by late binding: the constructor starts Word from its ProgID "Word.Application", and the
// members call Word's own Documents.Add, Documents.Close, ActiveDocument.ExportAsFixedFormat and Quit
// through dynamic, passing the enums as their numbers. Where Word is not registered, the constructor
// throws a COMException, as the real assembly does. It writes no file and answers nothing of its own.
using System;

namespace Microsoft.Office.Interop.Word
{
    public class ApplicationClass
    {
        private readonly dynamic _word;

        public ApplicationClass()
        {
            // With throwOnError set, an unregistered ProgID gives a COMException.
            _word = Activator.CreateInstance(Type.GetTypeFromProgID("Word.Application", true));
        }

        public Documents Documents
        {
            get { return new Documents(_word.Documents); }
        }

        public Document ActiveDocument
        {
            get { return new Document(_word.ActiveDocument); }
        }

        public void Quit(object SaveChanges, object OriginalFormat, object RouteDocument)
        {
            _word.Quit(SaveChanges, OriginalFormat, RouteDocument);
        }
    }

    public class Documents
    {
        private readonly dynamic _documents;

        internal Documents(object documents)
        {
            _documents = documents;
        }

        public Document Add(object Template, object NewTemplate, object DocumentType, object Visible)
        {
            return new Document(_documents.Add(Template, NewTemplate, DocumentType, Visible));
        }

        public void Close(object SaveChanges, object OriginalFormat, object RouteDocument)
        {
            _documents.Close(SaveChanges, OriginalFormat, RouteDocument);
        }
    }

    public class Document
    {
        private readonly dynamic _document;

        internal Document(object document)
        {
            _document = document;
        }

        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport,
                                        WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To,
                                        WdExportItem Item, bool IncludeDocProps, bool KeepIRM,
                                        WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags,
                                        bool BitmapMissingFonts, bool UseISO19005_1, object FixedFormatExtClassPtr)
        {
            _document.ExportAsFixedFormat(OutputFileName, (int)ExportFormat, OpenAfterExport, (int)OptimizeFor,
                                          (int)Range, From, To, (int)Item, IncludeDocProps, KeepIRM,
                                          (int)CreateBookmarks, DocStructureTags, BitmapMissingFonts,
                                          UseISO19005_1, FixedFormatExtClassPtr);
        }
    }

    public enum WdExportFormat
    {
        wdExportFormatXPS = 18
    }

    public enum WdExportOptimizeFor
    {
        wdExportOptimizeForPrint = 0
    }

    public enum WdExportRange
    {
        wdExportAllDocument = 0
    }

    public enum WdExportItem
    {
        wdExportDocumentContent = 0
    }

    public enum WdExportCreateBookmarks
    {
        wdExportCreateNoBookmarks = 0
    }
}
