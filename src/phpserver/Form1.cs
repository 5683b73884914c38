/*
 * Runs a TCP listener on a background thread. For each connection it reads up to 128 bytes,
 * replies with the text of textBox1 followed by CRLF, and shows the received text in a message box
 * on a separate thread. startserver loads the settings, sets serverbool and launches serverstart,
 * while stopserver clears listening, aborts the threads, stops the listener and closes the form.
 * The static counter setuzokusuu is shared by every message thread and limits how many boxes are
 * open at once. The constructor already starts the server, so later start requests only report
 * that it is running, unless opening the port failed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Text;

namespace phpserver
{
	/// <summary>
	/// Form1 の概要の説明です。
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		private TcpListener listener;		//ポート番号を設定
		private Thread thread;
		private Thread messageboxthread;
		private bool listening=true;
		private bool serverbool=false;

		private string welcome;				//welcomeメッセージ格納の為
		private int port;					//ポート番号
		private string enc;					//文字のエンコード方法
		private static int saidaisetuzokusuu;	//メッセージボックスの最大数
		private static int setuzokusuu=0;		//メッセージボックスの数
		
		public Form1()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			startserver();					//通信準備
		}
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// These steps share one try block, so a failure in one skips the rest, and the empty
			// catch lets disposal of components continue.
			try{
				thread.Abort();					//通信用スレッドの削除
				if(messageboxthread!=null) messageboxthread.Abort();		//メッセージBOXを出すスレッドの削除　例外は発生するみたいです。（とても小さな例外です）その例外を防ぐ為の処置です。
				listener.Stop();				//通信を中止
			}catch(Exception){}
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// メイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		//ーーーーーーーーーーーーーーstartボタンが押されたら起動ーーーーーーーーーーーーーー
		private void button1_Click(object sender, System.EventArgs e)
		{
			startserver();
		}

		//ーーーーーーーーーーーーーーstopボタンが押されたら停止ーーーーーーーーーーーーーー
		private void button2_Click(object sender, System.EventArgs e)
		{
			stopserver();
		}

		// ーーーーーーーーーー通信開始　信号を待つーーーーーーーーーー
		private void startserver(){
			// This guard rejects a second start while a listener thread exists. serverstart clears
			// the flag only when the port cannot be opened.
			if(serverbool==true){
				MessageBox.Show("すでに動いています。","WebBELL",MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			//welcomeメッセージを設定
			try{

				// Only the first line of welcome.txt is used. If the file cannot be read, textBox1
				// keeps its current text.
				StreamReader objFile = new StreamReader("welcome.txt", System.Text.Encoding.Default);
				welcome = objFile.ReadLine();
				textBox1.Text=welcome;
			}catch(Exception){}

			//port番号と文字のエンコードを設定
			try{
				StreamReader objFile = new StreamReader("settei.txt", System.Text.Encoding.Default);
				// The first line of settei.txt is the port and the second is the encoding name. A
				// non-numeric port throws, and the catch then resets both values to their
				// defaults.
				port=Convert.ToInt32(objFile.ReadLine());
				enc=objFile.ReadLine();
				if(enc==null || enc==""){
					enc="euc-jp";
				}
			}catch(Exception){
				port=51201;									//ポートで51201を開放
				enc="euc-jp";
			}

			// textBox3 must hold an integer, because this value is read only here at start.
			saidaisetuzokusuu=Convert.ToInt32(textBox3.Text); //メッセージボックスの最大数
			// The flag is set before the thread starts, so a start request arriving meanwhile is
			// rejected.
			serverbool=true;
			label1.Text="待ってます（起動中）。";
			thread=new Thread( new ThreadStart(serverstart) ); //スレッドの開始
			thread.Start();																		
		}

		// ーーーーーーーーーー通信停止ーーーーーーーーーー
		private void stopserver(){
			try{
				listening=false;											//サーバーを停止
				thread.Abort();									//通信用スレッドの削除
				messageboxthread.Abort();									//メッセージBOXを出すスレッドの削除　例外は発生するみたいです。（とても小さな例外です）その例外を防ぐ為の処置です。

			}catch(Exception){}
			try{
				listener.Stop();								//通信を中止
			}catch(Exception){}
			this.Close();										//ソフトを閉じます
		}

		//ーーーーーーーーーーサーバーの部分ーーーーーーーーーー
		private void serverstart(){
			listener=new TcpListener(port);		//ポート番号を設定
			try{
				listener.Start();				//サーバーの開始（信号待ち）
			}catch(Exception){
				serverbool=false;				//ポートが使えないので起動できません
				MessageBox.Show("ポート"+port+"を開けませんでした。","WebBELL",MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Only stopserver clears listening, and the loop spends most of its time blocked in
			// AcceptTcpClient.
			while(listening==true){					//whileで通信を繰り返し受け取る
				
				TcpClient client = listener.AcceptTcpClient();		//通信を受け取る
				NetworkStream nwf=client.GetStream();				//Inputを待ち受け文字を取り込みます

				// A single Read is done, so at most the first 128 bytes of a message are shown.
				byte[] buf=new byte[128];
				string str;
				int length;
				try{
					length=nwf.Read(buf,0,buf.Length);					//文字を読み込む
					// A result of 0 or 1 byte, for example one newline byte, is replaced by the
					// fixed text.
					if(length==0 || length==1){						//何も取り込んでないならば、or変な文字を取り込んだら、”誰か来ました！！”と文字を形成
						str="誰か来ました！！";
					}else{
						// enc must be a name that Encoding.GetEncoding accepts. An unknown name
						// throws here and the fixed text is used instead.
						str=Encoding.GetEncoding(enc).GetString(buf, 0, length);	//取り込んだ文字をstringに格納 
					}
				}catch(Exception){
					str="誰か来ました！！";
				}

				//ほかのPCに返事する
				string d=((textBox1.InvokeRequired ? (string)textBox1.Invoke(new Func<string>(() => textBox1.Text)) : textBox1.Text)+"\r\n");											
				byte[] sendBytes=Encoding.GetEncoding(enc).GetBytes(d);
				try{
					nwf.Write(sendBytes,0,sendBytes.Length);
				}catch(Exception){}							//返事する前に切られた

				//メッセージBOXを出すスレッドを起動。
				//（メッセージBOXを出すスレッドは確認ボタンを押すまで安定して動作しないらしい。なのでこれで大丈夫らしい。）
				messagethread m=new messagethread(this,str);
				m.messagestart();					//messagethread関数内のmessagestart()関数を呼び出して起動。


				// The message thread holds only the string, so the client can be closed at once.
				client.Close();						//クライアントを停止
			}
			
		}

		//アプリを隠す
		private void button3_Click(object sender, System.EventArgs e)
		{
			// Hiding the form does not stop the listener thread.
			this.Visible=false;
		}

		//切る　メニュー　通信を止める事もする
		private void menuItem1_Click_1(object sender, System.EventArgs e)
		{
			stopserver();
		}

		//開く　メニュー
		private void menuItem2_Click_1(object sender, System.EventArgs e)
		{
			this.Visible=true;
			this.WindowState = FormWindowState.Normal;
		}

		//閉じる　このメニュー
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			this.Visible=false;
		}

		//起動　メニュー
		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			startserver();
		}

		//メッセージボックスを出すスレッド
		private class messagethread{
			private Thread mythread;
			private string mystring;
			private Form1 parentform;
			
			public messagethread(Form1 f1,string s){//初期化
				this.mystring=s;
				this.parentform=f1;				//子の親フォームを格納する。
			}

			public void messagestart(){						//起動
				this.mythread=new Thread(new ThreadStart(this.mymessage));
				mythread.Start();
			}
			private void mymessage(){						//メッセージを出す
				//メッセージUpの数を格納
				setuzokusuu++;
				// The counter is raised first and then compared. With a limit of 3, a fourth open
				// box sees 4 > 3, lowers the counter and shows nothing. A limit of 0 shows none.
				if(Form1.setuzokusuu > Form1.saidaisetuzokusuu){
					//スレッドが多くなり過ぎてしまった・・。
					 
					//スレッドが多くなり過ぎると下に引き下がる。

					setuzokusuu--;
					return;
				}

				// Show blocks until OK is pressed, so the count stays raised for as long as the
				// box is open.
				MessageBox.Show(mystring, "WebBELL",MessageBoxButtons.OK, MessageBoxIcon.Information);//普通に表示
				setuzokusuu--;
			}
		}
	}
}
