/// <summary>
/// Spawnable object kinds numbered from 0 in declaration order. The final Num member is 37, equal
/// to the number of members before it, so it can serve as a count.
/// </summary>
public enum SpawnType
{

	Shikuai1,

	Shikuai2,

	Shikuai3,

	Tiaotai,

	Gold,

	Gudingpxie,

	Qiqiuzhadan,

	Lansedaxiang,

	Xiaomatou,

	Yidongeyu,

	Gudingeyu,

	Xiaohuangya,

	Tiaochushuimianqingwa,

	Yuwang,

	Shuilei,

	Yuqun,

	Fumu,

	Xinbiao,

	Shandongyanshi1,

	Shandongyanshi2,

	Shizhu1,

	Shizhu2,

	Zhongrushi,

	Gudingshirenyu,

	Daijiqingwa,

	Shirenhua1,

	Piaofumuban,

	Haitun,

	Shirenhua2,

	ShaYuTou,

	HaitunTou,

	HuidongPanxie,

	HuidongEyu,

	YidongShirenyu,

	YidongShirenyuHong,

	YidongShirenyuLan,

	Boss1,

	Num
}
