using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace WindowsGame1
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        private Texture2D food;//食物的材质
        private Texture2D role;//蛇头的材质
        private Texture2D body;
        private Texture2D bg;//游戏界面的材质

        private Vector2 screenpos;//窗口的位置
        private Vector2 texturesize;//材质的大小
        private int screenheight;//窗口的高度
        private int screenwidth;//窗口的宽度
        private int count = 0;//计数器:记录吃到食物的次数
        private int form1Shown = 0;//判断是否已弹出窗口
        private int form2Shown = 0;//判断分数是否达到120
        private int  score= 0;//最终得分
        private int countsnake = 3;//记录蛇身长度
        private int fail = 0;//判断游戏是否结束
        private int tempX = 0;//记录蛇运动的横坐标
        private int tempY = 0;//记录蛇运动的纵坐标
        private long moves = 0;//记录蛇已移动到第几个100毫秒
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        private MyAudio audio;
        private SpriteFont Font1;//字体
        /// <summary>
        /// Segment coordinates are pixel positions that stay on multiples of 64.
        /// </summary>
        public class snakebody//定义一个类，记录蛇头的坐标
        {
            public int x;//定义整型变量x
            public int y;//定义整型变量y
        }
        /// <summary>
        /// Index 0 is the head; the live snake is entries 0 to countsnake-1.
        /// </summary>
        snakebody[] _snakebody = new snakebody[1000];

        private int direction = 0;//确定蛇的方向初始为0
       
        fruits Fruit = new fruits();//水果类对象
        public class fruits//定义一个水果类。记录食物坐标
        {
            public int x;//定义整型变量
            public int y;
        }
        Random rnd = new Random();//生成随机坐标

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            audio = new MyAudio();
            Window.AllowUserResizing = true;//改变窗口大小，可使用
            // 1024x960 is 16 by 15 cells of 64 pixels, the grid that food and the snake move on.
            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 960;
         
        }


        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
        // Every slot is created, so the snake can grow to the array's full length.
        for(int i =0;i<_snakebody.Length;i++)//实例化_snakebody
           { this._snakebody[i] = new snakebody();
           }

       // Retries until both coordinates land on the 64-pixel grid, e.g. a 1024x960 viewport gives
       // x in 0..960 (16 columns) and y in 0..896 (15 rows).
       do{//确保食物不会出现在蛇身所在位置以及坐标不在边界上
                Fruit.x = rnd.Next(0, graphics.GraphicsDevice.Viewport.Width);//随机生成整数，作为食物的横坐标范围应在整个屏幕之间
                Fruit.y = rnd.Next(0, graphics.GraphicsDevice.Viewport.Height);//随机生成整数，作为食物的纵坐标范围应在整个屏幕之间
        } while(Fruit.x % 64 !=0 || Fruit.y %64 !=0);//定义每个象素为64即蛇每次移动64个单位
            // Head at (320,320) with two segments to its left, matching the initial rightward
            // direction 0.
            _snakebody[0].x = 320;
            _snakebody[1].x = 256;
            _snakebody[2].x = 192;
            _snakebody[2].y = _snakebody[1].y =_snakebody[0].y=320;
            screenheight = GraphicsDevice.Viewport.Height;//窗口高度
            screenwidth = GraphicsDevice.Viewport.Width;//窗口宽度
            screenpos = new Vector2(0,0);//窗口位置在最原点

            base.Initialize();
        }




        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            bg = Content.Load<Texture2D>("new");//引入游戏背景
            texturesize=new Vector2(0,bg.Height);//初始化游戏背景的大小
            food = Content.Load<Texture2D>("fod");//导入食物时的材质
            body = Content.Load<Texture2D>("body");//导入蛇身的材质
            role = Content.Load<Texture2D>("thehead");//导入蛇头的材质
            Font1 = Content.Load<SpriteFont>("SpriteFont1");//导入分数的材质
        }




        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }




        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {




            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);//如果做出手柄的按键操作，就推出游戏
            if (gamePadState.Buttons.Back == ButtonState.Pressed)
                this.Exit();
            UpdateKey();
            

            // Exact equality works only because head and food both sit on the 64 grid.
            if (_snakebody[0].x == Fruit.x && _snakebody[0].y == Fruit.y)//如果说蛇头的坐标与食物的坐标相同，则食物被吃掉
            {
                count++;//计数器加1

                score += 10;//得分加10

                countsnake++;//蛇身长度+1

                // The new tail starts on top of the old tail; the next move's shift leaves it one
                // cell behind.
                _snakebody[countsnake - 1].x = _snakebody[countsnake - 2].x;//蛇身坐标重新定位

                _snakebody[countsnake - 1].y = _snakebody[countsnake - 2].y;//蛇身坐标重新定位


                // Rerolls until the food is on the grid and off every live segment.
                do//食物不会出现在蛇头及蛇身区域
                {
                    bool flag = false;
                    Fruit.x = rnd.Next(0, graphics.GraphicsDevice.Viewport.Width);//食物横坐标范围

                    Fruit.y = rnd.Next(0, graphics.GraphicsDevice.Viewport.Height);//食物纵坐标范围



                    for (int i = 0; i < countsnake; i++)//遍历数组
                    {
                        if (Fruit.x == _snakebody[i].x && Fruit.y == _snakebody[i].y)//如果食物的坐标与蛇自身的坐标相同，则为食物重新定位标为真
                            flag = true;
                    }

                    if (Fruit.x % 64 == 0 && Fruit.y % 64 == 0 && !flag)//如果食物的横纵坐标均能被64整除且该坐标不与蛇身相同时，退出循环
                        break;
                } while (true);
                audio.PlaySound("chimes");
            }


            // Opens Form1 once, guarded by form1Shown, when the head is on the board's edge
            // (x 0 or 960, y 0 or 896) while exactly five foods have been eaten.
            if ((_snakebody[0].x == 0 && count == 5) || (_snakebody[0].y == 0 && count == 5) || (_snakebody[0].x == 960 && count==5) || (_snakebody[0].y == 896 && count == 5))//蛇头到达边界坐标且吃到5个食物时
            {
                if (form1Shown == 0)//计数器为0时才弹出窗口
                {
                    Form1 form1 = new Form1();
                    form1.Show();
                    form1Shown++;//计数器加1
                }
            }


            // Score moves in steps of 10, so 120 means twelve foods; form2Shown limits Form2 to one
            // window.
            if (score == 120)//分数到达120，胜利
            {
                if (form2Shown == 0)//计数器，设置为1时循环不会继续执行
                {
                    Form2 form2 = new Form2();//调用form2类
                    form2.Show();
                    form2Shown++;//计数器加1使循环终止
                }
            }


            // Fires on the first frame of each new 100 ms of total time, so frame times need not
            // land exactly on a multiple of 100.
            if ((long)gameTime.TotalGameTime.TotalMilliseconds / 100 != moves)//蛇身的速度即蛇头的移动速度，将一帧放大100倍，表示每100个单位移动一次
            {
                moves = (long)gameTime.TotalGameTime.TotalMilliseconds / 100;


                // fail is cleared every step, so a blocked snake moves again once a clear
                // direction is chosen.
                fail = 0;//设置为0则蛇可以动
                tempX = 0;

                tempY = 0;


                 int width = graphics.GraphicsDevice.Viewport.Width;//横坐标范围

                 int height = graphics.GraphicsDevice.Viewport.Height;//纵坐标范围


                // tempX and tempY hold the proposed head offset so collisions are tested before
                // anything moves.
                switch (this.direction)//蛇的移动方向
                {
                    case 0: //向右
                        {
                            tempX = tempX + 64;//蛇头向右移动
                            break;
                        }
                    case 1://向左
                        {
                            tempX = tempX - 64;//蛇头向左移动
                            break;
                        }
                    case 2://向下
                        {

                            tempY = tempY + 64;//蛇头向下移动
                            break;
                        }
                    case 3:
                        {
                            tempY = tempY - 64;//向上蛇头移动
                            break;
                        }
                }
                for (int i = 1; i < countsnake; i++)//将蛇头结合到蛇身当中，有交点时终止游戏
                {
                    if ((_snakebody[0].x + tempX == _snakebody[i].x)&& (_snakebody[0].y + tempY == _snakebody[i].y))
                        fail++;
                }
                // The right and bottom tests use >=, so they hold for a width or height that is no
                // multiple of 64, as a resized window gives.
                if ((_snakebody[0].x + tempX) < 0 || (_snakebody[0].x + tempX) >= width || (_snakebody[0].y + tempY) < 0 || (_snakebody[0].y + tempY) >= height)
                    fail++;
                // On any collision the whole snake stays where it is; nothing else ends the game.
                if (fail > 0)
                {
                    _snakebody[0].x = _snakebody[0].x;
                    _snakebody[0].y = _snakebody[0].y;
                } 
                  else
                    {
                        // Walk from tail to head so each segment copies its predecessor's position
                        // before that one is overwritten.
                        for (int i = countsnake-1; i > 0; i--)//遍历数组
                        {
                            _snakebody[i].x = _snakebody[i - 1].x; _snakebody[i].y = _snakebody[i - 1].y; 
                        }
                        switch (direction)
                        {
                            case 0: //向右
                                {
                                    _snakebody[0].x = _snakebody[0].x + 64;//蛇头的横坐标

                                    break;
                                }
                            case 1://向左
                                {
                                    _snakebody[0].x = _snakebody[0].x - 64;//蛇头的横坐标
                                    break;
                                }
                            case 2://向下
                                {
                                    _snakebody[0].y = _snakebody[0].y + 64;//蛇头的纵坐标
                                    break;
                                }
                             case 3:
                                {
                                    _snakebody[0].y = _snakebody[0].y - 64;//蛇头的纵坐标
                                    break;
                                }     
                             }    
                       }
                    }

            base.Update(gameTime);
        }

/// <summary>
/// Direction codes: 0 right, 1 left, 2 down, 3 up. With several arrows held, Up wins, then Down,
/// Left, Right. Reversing is not blocked; it aims at segment 1, which counts as a collision and
/// stalls the snake.
/// </summary>
public void UpdateKey()//蛇的运动方向
{
 KeyboardState kbState = Keyboard.GetState();//游戏过程中键盘的输入
 if (kbState.IsKeyDown(Keys.Up))//检查Up键是否处于按下状态
 { 
  this.direction = 3;
 }
 else if (kbState.IsKeyDown(Keys.Down)) //或Down键，或Left键，或Right键
 {       
  this.direction = 2;
 }
 else if (kbState.IsKeyDown(Keys.Left))
 {       
  this.direction = 1;    
 }
 else if (kbState.IsKeyDown(Keys.Right))
 {       
  this.direction = 0;  
 }
}

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            spriteBatch.Begin();
            spriteBatch.Draw(bg, new Vector2(0, 0), Color.White);//绘制游戏背景
            for (int i = 0; i < countsnake; i++)
            {
                if (i == 0)//绘制蛇头
                {
                    spriteBatch.Draw(role, new Vector2(_snakebody[i].x, _snakebody[i].y), Color.White);
                }
                else spriteBatch.Draw(body, new Vector2(_snakebody[i].x, _snakebody[i].y), Color.White);//绘制蛇身
                spriteBatch.Draw(food, new Vector2(Fruit.x, Fruit.y), Color.White);//绘制食物
            }
            Vector2 pos = new Vector2(128, 64);//分数位置
            string text = "score : " + score.ToString ();
            // Origin at the text's centre, so at scale 2 the score is centred on (128,64).
            Vector2 FontOrigin = Font1.MeasureString(text) / 2;//以文字中心为原点
            spriteBatch.DrawString(Font1, text, pos, Color.White, 0, FontOrigin, 2, SpriteEffects.None, 0);//分数材质
            spriteBatch.End();
            base.Draw(gameTime);
        }
        }
    
}
