using System.IO;

/// <summary>
/// Post data gathered for the next WWWManager.LoadWWWAsync(url, true, ...): the added blocks are
/// sent, in order, as the raw request body, and the request is empty again after that load.
/// </summary>
public class WWWRequest
{
	private MemoryStream m_postData = new MemoryStream();

	public void AddPostData(byte[] data)
	{
		if (data != null)
		{
			m_postData.Write(data, 0, data.Length);
		}
	}

	internal byte[] TakePostData()
	{
		byte[] data = m_postData.ToArray();
		m_postData = new MemoryStream();
		return data;
	}
}
