// Stand-in for the SharpFlac library (not served by NuGet): only the FLAC stream-info members
// that AudioSync calls. The reading itself is handed on to TagLibSharp.
namespace SharpFlac
{
    public class FlacParser
    {
        public DataModel.FlacMetaData ReadMetadata(string path)
        {
            using (TagLib.File file = TagLib.File.Create(path))
            {
                return new DataModel.FlacMetaData
                {
                    StreamInfo = new DataModel.StreamInfo
                    {
                        BitsPerSample = (uint)file.Properties.BitsPerSample,
                        SampleRate = (uint)file.Properties.AudioSampleRate
                    }
                };
            }
        }
    }
}

namespace SharpFlac.DataModel
{
    public class FlacMetaData
    {
        public StreamInfo StreamInfo { get; set; }
    }

    public class StreamInfo
    {
        public uint BitsPerSample { get; set; }
        public uint SampleRate { get; set; }
    }
}
