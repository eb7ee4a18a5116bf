#!/usr/bin/env bash
# Stand-in for a Steam library that holds the game, which is not part of this project. It lays
# out, under DIR:
#   steamapps/common/game/DeadIslandGame_x86_rwdi.exe  a copy of /bin/sleep: run with a number of
#                                                      seconds, it is a process of the game's name
#   steamapps/common/game/DI/Data0.pak                 a zip of the 13 files the helper extracts,
#                                                      with the default lines its tweaks look for
#   userdata/<id>/91310/                               saves, three levels above the game folder
#   settings/Settings/Video.scr, Audio.scr             the game's own settings
# Usage: make-game.sh DIR
set -euo pipefail
dir=${1:?usage: make-game.sh DIR}
game="$dir/steamapps/common/game"
mkdir -p "$game/DI" "$dir/userdata/12345678/91310/remote" "$dir/settings/Settings"
cp /bin/sleep "$game/DeadIslandGame_x86_rwdi.exe"
echo "save slot 1" > "$dir/userdata/12345678/91310/remote/save_0.sav"
echo "profile" > "$dir/userdata/12345678/91310/remote/profile.sav"
printf 'Monitor(0)\nResolution(1920, 1080)\nMaxRefresh(60)\nShadowMapSize(512)\nSpotShadowMapSize(512)\n' > "$dir/settings/Settings/Video.scr"
printf 'API("XAudio2")\nVolume(1.0)\n' > "$dir/settings/Settings/Audio.scr"

python3 - "$game/DI/Data0.pak" <<'EOF'
import sys, zipfile

mouse = [("LookVertSpeed_Mouse", "0.25"), ("LookHorzSpeed_Mouse", "0.25"),
         ("LookVertAcc_Mouse", "1000000.0"), ("LookHorzAcc_Mouse", "1000000.0"),
         ("LookVertDec_Mouse", "1000000.0"), ("LookHorzDec_Mouse", "1000000.0"),
         ("LookAimVertSpeed_Mouse", "0.125"), ("LookAimHorzSpeed_Mouse", "0.125"),
         ("LookAimVertAcc_Mouse", "5000000.0"), ("LookAimHorzAcc_Mouse", "5000000.0"),
         ("LookAimVertDec_Mouse", "5000000.0"), ("LookAimHorzDec_Mouse", "5000000.0")]
levels = '<level id="1">\n  <prop n="CameraDefaultFOV" v="62.5"/>\n'
levels += "".join('  <prop n="%s" v="%s"/>\n' % p for p in mouse)
levels += '</level>\n<level id="2">\n  <prop n="CameraDefaultFOV" v="62.5"/>\n</level>\n'

frame = """Set("v_pp_glow_factor__sun_specular_emissive", [f_pp_glow_factor_sun_specular * 0.2125, f_pp_glow_factor_sun_specular * 0.7154, f_pp_glow_factor_sun_specular * 0.0721, f_pp_glow_factor_emissive]);
Set("v_pp_glow_factor__sun_diffuse_add", [f_pp_glow_factor_sun_diffuse * 0.2125, f_pp_glow_factor_sun_specular * 0.7154, f_pp_glow_factor_sun_specular * 0.0721, 1.0]);
Set("v_pp_glow_factor__emissive", [f_pp_glow_factor_emissive * 0.2125, f_pp_glow_factor_emissive * 0.7154, f_pp_glow_factor_emissive * 0.0721]);
Set("v_pp_glow_factor__light_specular", [f_pp_glow_factor_light_specular * 0.2125, f_pp_glow_factor_light_specular * 0.7154, f_pp_glow_factor_light_specular * 0.0721]);
Set("v_pp_glow_factor__light_diffuse_add", [f_pp_glow_factor_light_diffuse * 0.2125, f_pp_glow_factor_light_diffuse * 0.7154, f_pp_glow_factor_light_diffuse * 0.0721, 1.0]);
"""
frame += "".join('Set("v_pp_clr_sun_layer_%d", [pow(v_clr_sun_layer_%d.xyz * v_clr_sun_layer_%d.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_%d]);\n' % (i, i, i, i) for i in range(4))

def action(name, device, key, ext=""):
    kind = "DefineActionExt" if ext else "DefineAction"
    return "    %s(%s, EInputTarget_PLAYER, EInputDevice_%s, false, %s, false, true%s);\n" % (kind, name, device, key, ext)

inputs = "".join(action(a, "KEYBOARD", "EKey__F") for a in
                 ["_ACTION_EXIT_BREAKINGDOOR", "_ACTION_EXECUTE_TRIGGER", "_ACTION_VEHICLE_LEAVE", "_ACTION_LEAVE_STATIONARY_CANNON"])
inputs += action("_ACTION_SWAP_TRIGGER", "KEYBOARD", "EKey__F", ", false, 0.1, 0.5, 2")
inputs += action("_ACTION_EXECUTE_TRIGGER", "PAD", "EPad__A")
inputs += action("_ACTION_MELEE_ATTACK", "KEYBOARD", "EKey__Q")
inputs += action("_ACTION_THROW_SPECIAL", "KEYBOARD", "EKey__X")
inputs += action("_ACTION_WEAPON_PREV", "MOUSE", "EMouse__WHEEL_UP")
inputs += action("_ACTION_WEAPON_NEXT", "MOUSE", "EMouse__WHEEL_DOWN")

shader = "".join("float4 v%d = tex2D(s%d, uv);\n" % (i, i % 8) for i in range(1, 1001))

files = {
    "Data/Skills/default_levels.xml": levels,
    "Data/Scripts/varlist_ssao.scr": 'VarFloat("f_ssao", 1.0)\n',
    "Data/Scripts/varlist_blur_camera_motion.scr": 'VarFloat("f_blur_camera_motion_far", 1.0)\nVarFloat("f_blur_camera_motion_max", 1.0)\n',
    "Data/Scripts/varlist_desaturate.scr": 'VarVec3("v_desaturate_factor_lum", [0.2125, 0.7154, 0.0721] )\nVarVec3("v_desaturate_tint", [1.0, 1.0, 1.0] )\nVarVec3("v_desaturate_tint_masked", [1.0, 1.0, 1.0] )\n',
    "Data/Scripts/weather_none.scr": 'sub main()\n{\n    use None();\n}\n',
    "Data/Scripts/varlist_performance.scr": 'VarInt("i_simple_shadows_on", 0)\n',
    "Data/Scripts/frame_script.scr": frame,
    "Data/Postprocess/indoor30.ppfx": shader,
    "Data/Postprocess/scene30.ppfx": shader,
    "Data/Postprocess/scene30normal.ppfx": shader,
    "Data/Postprocess/front30.ppfx": shader,
    "Data/inputs.scr": inputs,
    "Data/inputs_def.scr": inputs,
}
with zipfile.ZipFile(sys.argv[1], "w", zipfile.ZIP_DEFLATED) as pak:
    for name, text in files.items():
        pak.writestr(name, text.replace("\n", "\r\n"))
EOF
