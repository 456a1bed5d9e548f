/*
 * Wraps audio tools: native conversion and speech routines in Transdat.dll and xftts.dll, and the
 * ffmpeg.exe next to the application. The managed methods all run ffmpeg through ffmpegcmd, which
 * gives back its standard-error text, because ffmpeg writes stream details and its final summary
 * there. Callers then search that text: a conversion succeeded if the closing summary appears, and
 * a duration is cut out of the "Duration: " field.
 */
using System;
using System.Linq;
using System.Diagnostics;

namespace Telegreeting.Utils
{
    class ConvertWAV
    {
        //G729转WAV
        [System.Runtime.InteropServices.DllImport("Transdat.dll")]
        public static extern int ConvertG729(string pdatfile1, string pdatfile2);

        //G729转WAV
        [System.Runtime.InteropServices.DllImport("Transdat.dll")]
        public static extern int transg729(string srcfile, string dstfile);

        [System.Runtime.InteropServices.DllImport("Transdat.dll")]
        public static extern int transpcm(string srcfile, string dstfile);

        [System.Runtime.InteropServices.DllImport("xftts.dll")]
        public static extern int text_to_speech(string src_text, string des_path, string strpara);

        public static int ConvertTowav(string cmdpara)
        {
            int ret = -1;

            string ffmpegRes = ffmpegcmd(cmdpara);
            if (!string.IsNullOrEmpty(ffmpegRes) )
            {
                // ffmpeg prints the "video: ... muxing overhead" summary only after it finishes
                // writing an output, so both markers mean success (0); otherwise -1.
                if (ffmpegRes.Contains("video:") && ffmpegRes.Contains("muxing overhead"))
                    ret = 0;
            }

            return ret;
        }

        public static int ConvertTowav(string pinfile, string poutfile)
        {
            int ret = -1;
            // Converts to 128 kbit/s, 8000 Hz mono, overwrites the output (-y) and drops all
            // metadata.
            string cmdpara = string.Format("-i \"{0}\" -ab 128k -ar 8000 -ac 1 -y -map_metadata -1 \"{1}\"",pinfile,poutfile);

            string ffmpegRes = ffmpegcmd(cmdpara);
            if (!string.IsNullOrEmpty(ffmpegRes))
            {
                if (ffmpegRes.Contains("video:") && ffmpegRes.Contains("muxing overhead"))
                    ret = 0;
            }

            return ret;
        }
        public static string AVDuration(string fileName)
        {
            string duration = "";
            // Given only an input and no output, ffmpeg prints the input's details, including its
            // duration, to standard error and stops.
            string cmdpara = " -i \"" + fileName + "\"";

            string ffmpegRes = ffmpegcmd(cmdpara);
            if (!string.IsNullOrEmpty(ffmpegRes))
            {
                int durationIndex = ffmpegRes.IndexOf("Duration: ");
                // For "Duration: 00:01:23.45," this returns "00:01:23", keeping whole seconds; if
                // the field is missing or cut short, the result stays "".
                if (durationIndex >= 0 && ffmpegRes.Length >= durationIndex + "Duration: ".Length + "00:00:00".Length)
                    duration = ffmpegRes.Substring(durationIndex + "Duration: ".Length, "00:00:00".Length);
            }

            return duration;
        }

        public static string ffmpegcmd(string cmdpara)
        {
            string res = "";

            // 创建进程对象
            using (Process p = new Process())
            {
                // 指定程序名和命令行参数
                p.StartInfo.UseShellExecute = false;//是否使用操作系统shell启动
                p.StartInfo.ErrorDialog = false;
                // Redirecting needs UseShellExecute to be false; standard output is not captured.
                p.StartInfo.RedirectStandardError = true;//是否重定向错误输出（Error）
                p.StartInfo.CreateNoWindow = true;//是否创建窗口

                // BaseDirectory ends in a separator, so ffmpeg.exe must sit in the application
                // folder; a failure to start is not caught here.
                p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "ffmpeg.exe";
                p.StartInfo.Arguments = cmdpara;
                // 启动进程
                p.Start();
                // 准备读出输出流和错误流
                System.IO.StreamReader ErrorReader = p.StandardError;
                // Waits one second at most; ReadToEnd then reads until ffmpeg closes its error
                // stream, so the text holds all of its output.
                p.WaitForExit(1000 * 1);
                res = ErrorReader.ReadToEnd();
            }

            return res;
        }
    }
}
