Shader "Custom/Parallax" {
	Properties {
		_MainTex ("Texture", 2D) = "white" {}
		_ParallaxMap ("Displacement", 2D) = "gray" {}
		_XOffset ("X Offset", Float) = 0
		_YOffset ("Y Offset", Float) = 0
	}
	SubShader {
		Pass {
			Lighting Off
			SetTexture [_MainTex] { combine texture }
		}
	}
}
