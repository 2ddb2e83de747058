/*
 * Editor tool that rejoins a tab-separated text export whose quoted cells span several lines. Each
 * inner line break becomes a [n] marker, and the result is saved to a fixed file under the story
 * language folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LangToolExcelEnterFix : MonoBehaviour {

	  public TextAsset textAsset;
    private List<string> listOfWords;

    private string fixedContent;
    public void OnCreate(){

			string file = textAsset.text;

			// Splits on \n only; the \r left by CRLF line endings is stripped from each line
			// below.
			string[] strArrayOne = file.Split('\n');
			listOfWords = new List<string>(strArrayOne);

			string content = "";
			// 查找整块文字中含有\n \t，并把\n转换成回车
			foreach (string str in listOfWords)
			{
					// 文字中含有\n \t 就转换
					string _str = str.Replace("\n", "").Replace("\r", "");
					// Doubled quotes are collapsed first, so the quote counting below sees single
					// quotes.
					if (_str.IndexOf("\"\"") != -1)
					{
							Debug.Log("找到了:");
							// 多余的特定符号不要
							_str = _str.Replace("\"\"", "\"");

							Debug.Log(_str);
					}

					if (_str.IndexOf("\t") != -1)
					{

							int tabStrIndex = _str.IndexOf("\t\"");
							if (tabStrIndex != -1)
							{
									// An even quote count means a quoted cell opened after a tab
									// also closes on this line, so the row is complete; an odd
									// count means the cell continues, so the quote right after the
									// tab is removed and no newline is added.
									if (_str.Count(f => f == '"') % 2 == 0)
									{
											content += _str + "\n";
									}
									else
									{
											string _subString = _str.Remove(tabStrIndex + 1, 1);
											content += _subString;
									}
							}
							else
							{
									content += _str + "\n";
							}
					}
					else
					{
							// A line without a tab continues the previous cell and is joined with
							// [n]; a trailing quote marks the end of the cell, so it is dropped
							// and the row is closed with a newline.
							bool isLastBackSaid = false;
							// 最後的引號放到前一行
							if (_str.EndsWith("\""))
							{
									// 找到最後的最後的引號
									int index = _str.LastIndexOf("\"");
									// 拿掉多餘的引號
									_str = _str.Remove(index, 1);
									isLastBackSaid = true;
							}

							if (isLastBackSaid)
							{
									// Example: the lines "id\t\"Hello" and "world\"" become
									// "id\tHello [n]world" followed by one newline.
									content += " [n]" + _str + "\n";
							}
							else
							{
									content += " [n]" + _str;
							}
					}
			}

			Debug.Log(content);



			//输出修正后的文件
			string path=CommonOperateFile.AllPlatformdParsePath("DinayaChecked.txt",true,"Assets\\Data\\Language\\Story");
			CommonOperateFile.AllPlatformdSaveContent(content, path);

    }
}
