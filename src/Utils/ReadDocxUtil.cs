/*
 * Reads a .docx file with NPOI and returns its paragraph text joined with HTML line-break and
 * spacing markup, or an empty string when the file is absent.
 */
using System;
using System.IO;
using NPOI.POIFS.FileSystem;
using NPOI.XWPF.UserModel;

namespace tts.Utils
{
    public class ReadDocxUtil
    {
        /// <summary>
        /// 获取docx类型的word文档中的内容
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReadFileContentDoc(String filePath)
        {
            //word 2003版使用HWPFDocument + .doc后缀
            //word 2007版使用XWPFDocument + .docx后缀
            var file = "";
            if (File.Exists(filePath))
            {
                // ReadWrite sharing lets the file be read while another program holds it open for
                // writing.
                var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                try
                {
                    XWPFDocument document = new XWPFDocument(stream);

                    foreach (XWPFParagraph par in document.Paragraphs)
                    {
                        // Every paragraph gets the markup appended, so paragraphs A and B give
                        // A<br>&nbsp&nbspB<br>&nbsp&nbsp.
                        file += (par.ParagraphText + "<br>&nbsp&nbsp");
                    }
                    stream.Close();
                }
                catch (Exception e)
                {
                    // A parse failure is swallowed, returning whatever text was gathered before
                    // it.
                    stream.Close();
                }
            }

            return file;

        }
    }
}
