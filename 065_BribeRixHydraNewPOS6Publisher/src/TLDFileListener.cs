/*
 * Polls a file once a second and turns the Event elements appended to it into queued TLD messages.
 * Each pass copies the file to a ".tmp" sibling and reads the copy from the byte offset where the
 * previous pass stopped. The new text joins a buffer that keeps incomplete fragments between
 * passes. Each complete "<Event ...>...</Event>" fragment that parses as XML is queued under the
 * listener's name. The loop runs on the thread started by the base class and ends once Stop sets
 * mStopping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;
using System.Xml.Linq;

namespace BribeRix.Hydra.NewPOS6Publisher
{
	/// <summary>
	/// The TLDFileListener class
	/// </summary>
	class TLDFileListener : TLDListener
	{
		private string mName;

		private string mPath;

		/// <summary>
		/// This byte offset into the copied file survives across passes, so text already read is
		/// never appended to the buffer again.
		/// </summary>
		private long mPosition;

		/// <summary>
		/// Initializes a new instance of the TLDFileListener class
		/// </summary>
		/// <param name="name"></param>
		/// <param name="path"></param>
		/// <param name="messageQueue"></param>
		public TLDFileListener(string name, string path, TLDMessageQueue messageQueue)
			: base(messageQueue)
		{
			mName = name;
			mPath = path;
		}

		protected override void Main()
		{
			LoggerUtil.LogMessage(1530, string.Format("TLD File Listener {0} on {1} started", mName, mPath));
			try
			{
				if (mMessageQueue != null)
				{
					StringBuilder messageBuffer = new StringBuilder();
					while (!mStopping)
					{
						try
						{
							string tmpPath = mPath + ".tmp";
							// Passing true overwrites the copy left by the previous pass.
							File.Copy(mPath, tmpPath, true);
							FileInfo fileInfo = new FileInfo(tmpPath);
							FileStream mStream = fileInfo.OpenRead();
							mStream.Position = mPosition;
							while (!mStopping)
							{
								try
								{
									if (fileInfo.Length > mPosition)
									{
										// The read covers only the new tail: with a 1500-byte copy
										// and a position of 1000, it reads 500 bytes.
										byte[] bytes = new byte[(fileInfo.Length - mStream.Position)];
										mStream.Read(bytes, 0, (int)(fileInfo.Length - mStream.Position));
										messageBuffer.Append(Encoding.UTF8.GetString(bytes));
										mPosition = mStream.Position;

										// extract messages
										while (messageBuffer.ToString().Contains("</Event>"))
										{
											int indexBegin = messageBuffer.ToString().IndexOf("<Event");
											int indexClose = messageBuffer.ToString().IndexOf("</Event>");
											// A closing tag with no opening tag before it is
											// dropped together with everything in front of it,
											// because 8 is the length of "</Event>". Given
											// "junk</Event><Event a>x</Event>", the first 12
											// characters go and the next iteration extracts
											// "<Event a>x</Event>".
											if (indexBegin < 0 || indexBegin > indexClose)
											{
												messageBuffer.Remove(0, indexClose + 8);
												continue;
											}
											// The search starts at the opening tag so that the end
											// index falls just after the first closing tag that
											// follows it.
											int indexEnd = messageBuffer.ToString().IndexOf("</Event>", indexBegin) + 8;
											string message = messageBuffer.ToString().Substring(indexBegin, indexEnd - indexBegin);

											// check if message is valid XML
											try
											{
												// The parse only validates the fragment; the
												// unchanged text is what gets queued.
												XElement root = XElement.Parse(message);

												TLDMessage tldMessage = new TLDMessage(mName, message);

												EnqueueMessage(tldMessage);
											}
											catch (System.Xml.XmlException xe)
											{
												LoggerUtil.LogMessage(0, string.Format("An invalid message was skipped", ToString()), xe);
											}

											// Only the extracted fragment is removed, so any text
											// in front of indexBegin stays in the buffer.
											messageBuffer.Remove(indexBegin, indexEnd - indexBegin);
										}
									}
									else if (fileInfo.Length < mStream.Position)
									{
										LoggerUtil.LogMessage(0, "The file size decreased");
										mPosition = 0;
										mStream.Position = 0;
									}
								}
								catch (Exception x)
								{
									LoggerUtil.LogMessage(0, string.Format("An exception occurred in the listener loop", ToString()), x);
									mStream.Position = 0;
								}
								// The inner loop runs once per pass; the outer loop makes a fresh
								// copy before each read.
								break;
							}
							mStream.Close();
						}
						catch (Exception x)
						{
							LoggerUtil.LogMessage(5537, string.Format("An exception occurred reading the file", ToString()), x);
						}
						System.Threading.Thread.Sleep(1000);
					}
				}
			}
			catch (Exception x)
			{
				LoggerUtil.LogMessage(0, string.Format("An exception occurred in the main listener loop", ToString()), x);
			}
			LoggerUtil.LogMessage(0, string.Format("TLD File Listener {0} on {1} stopped", mName, mPath));
		}

		public override string ToString()
		{
			return string.Format("TLDFileListener({0},{1})", mName, mPath);
		}
	}
}
