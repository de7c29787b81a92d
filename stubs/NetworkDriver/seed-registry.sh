#!/usr/bin/env bash
# Stands in for a network driver's install: writes the adapter entries it puts in the registry, into a Mono registry folder.
# Usage: seed-registry.sh REGISTRY_DIR [INTERFACE...]   (default: this machine's interfaces but lo, else lo)
set -euo pipefail
reg=$1; shift
[ $# -gt 0 ] || set -- $(ls /sys/class/net | grep -vx lo || true)
[ $# -gt 0 ] || set -- lo
class="$reg/LocalMachine/system/currentcontrolset/control/class/{4d36e972-e325-11ce-bfc1-08002be10318}"
# key PATH NAME=VALUE...: one key (Mono keeps a key as a lower-case folder with a values.xml) holding string values
key() {
	local d="$class/${1,,}"; shift; mkdir -p "$d"
	{ echo "<values>"; for v; do echo "<value name=\"${v%%=*}\" type=\"string\">${v#*=}</value>"; done; echo "</values>"; } > "$d/values.xml"
}
n=0
for nic; do
	dev=$(printf %04d $n); n=$((n + 1)); p=$dev/Ndi/Params
	# Current values below what the driver allows, as a fresh install leaves them
	key $dev "NetCfgInstanceId=$nic" "DriverDesc=Gigabit Ethernet Adapter ($nic)" "*InterruptModeration=0" ITR=65535 "*JumboPacket=1514" "*ReceiveBuffers=256"
	key "$p/*InterruptModeration" "ParamDesc=Interrupt Moderation" type=enum default=1
	key "$p/*InterruptModeration/Enum" 0=Disabled 1=Enabled
	key $p/ITR "ParamDesc=Interrupt Moderation Rate" type=enum default=65535
	key $p/ITR/Enum 65535=Adaptive 3600=Extreme 2000=High 950=Medium 488=Low 200=Minimal 0=Off
	key "$p/*JumboPacket" "ParamDesc=Jumbo Packet" type=int min=1514 max=9014 step=1 default=1514
	key "$p/*ReceiveBuffers" "ParamDesc=Receive Buffers" type=int min=80 max=2048 step=8 default=256
done
