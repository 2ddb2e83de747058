/*
 * Editor tool that gathers the dialogue lines of every .txt script in one folder into a single
 * tab-separated text file, refusing to run if the output file already exists. OnCreate reads each
 * file row by row and picks the speaker and text columns according to the file's layout. It
 * appends one output row per usable line and writes everything at once at the end.
 */
using UnityEngine;
using System.IO;

public class LangToolCollectCreate : MonoBehaviour {

	//放置大劇本的文件名稱
		public string catchFolderName;
	//要找的檔案名稱
		public string saveFileName;


		//放置歌詞表，儲存在Assets\Data\Language\Story資料夾中
		[Header("是否輸出人名欄位")]
				public bool isOutPutName;
		public void OnCreate(){
				// Stops before anything is read if the target already exists, so a second run
				// never overwrites it.
				string savePath = CommonOperateFile.AllPlatformdParsePath(saveFileName+".txt",true,"Assets\\Data\\Language\\Story");
				if(CommonOperateFile.CheckFileExist(savePath)){
						Debug.LogError("檔案已存在，請檢查，避免覆蓋進度");
						return;
				}

				string content = string.Empty;

				string basePath ="Assets\\Data\\Story\\"+catchFolderName;
				DirectoryInfo di = new DirectoryInfo(basePath);
				//获取指定路径文件中的所有.txt文件
				FileInfo[] files=di.GetFiles("*.txt");
				foreach(FileInfo file in files){
						string path=basePath+"/"+file.Name;

						// Text before the first dot names the file in each output row; for example
						// "ch01.txt" gives "ch01".
						string name_simple = file.Name.Split('.')[0];

			  	// Each file starts in the layout with its text at index 3; only the first line can
			  	// switch it.
			  	bool isSentenceAtFirst = true;
				 bool isTitle  = true;
				 //讀取所有劇情資料，獲得人名與對話
				 if(File.Exists(path)){

						 using (StreamReader sr = new StreamReader(path))
						 {
								 Debug.Log("讀取"+path);
								 while(!sr.EndOfStream){
										 // 讀取一整行並自動根據「\t」作切割
										 string[] strs = sr.ReadLine().Split('\t');

											if(isTitle){
												isTitle=false;
												// A first cell equal to this marker means the first
												// line is a header: it is skipped, and the rest of
												// the file uses the layout with its text at index 4.
												if(strs[0]=="DinayaCreSpiritVincent"){

														isSentenceAtFirst = false;
														continue;
												}
											}

											// A row needs the text column of its layout: index
											// 3, or 4 in the header layout; shorter rows are skipped.
											if(strs.Length>(isSentenceAtFirst ? 3 : 4)){

												string goalStr = string.Empty;
												string nameStr = string.Empty;

												if(isSentenceAtFirst){
														nameStr = strs[2];

														goalStr = strs[3];
												}else{
														nameStr = strs[2];
														goalStr = strs[4];
												}


												// Example: the row "a\tb\tSpeaker\tHi" in the
												// default layout of ch01 gives "Speaker\tch01\tHi"
												// with names on, otherwise "ch01\tHi".
												if(isOutPutName){
														content += nameStr + "\t"+ name_simple + "\t"+ goalStr +"\n";
												}else{
														content += name_simple + "\t"+ goalStr +"\n";
												}
											}


								 }
								 sr.Close(); //關閉文件
						 }

					 }else{
						 Debug.Log("找不到檔案所");
					 }


				}



		// Written even when no rows matched, which produces an empty file.
		CommonOperateFile.AllPlatformdSaveContent(content,savePath);
		Debug.Log("創造完成:"+savePath);

	}
}
