using System.Net;
using System.IO;
using System.Text;
using System;

public class RequestState
{
    // This class stores the State of the request.
    const int m_bufferSize = 4096;
    // StringBuilder to read the data 
    public StringBuilder m_requestData;
    // Buffer to read data from the stream.
    public byte[] m_bufferRead;
    // The Request.
    public HttpWebRequest m_request;
    // The Response.
    public HttpWebResponse m_response;
    // The stream associated with the response.
    public Stream m_streamResponse;
    //请求完成的回调
    public Action<long> OnFinishCallBack;

    public RequestState()
    {
        // Each read from the response stream fills at most this 4096-byte buffer; received text is
        // appended to m_requestData.
        m_bufferRead = new byte[m_bufferSize];
        m_requestData = new StringBuilder(String.Empty);
        m_request = null;
        m_streamResponse = null;
    }
}
